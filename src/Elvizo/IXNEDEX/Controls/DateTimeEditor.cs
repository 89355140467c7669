using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Infragistics.Win;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's date-time editor: a date-time picker whose value may be empty (its check box
    /// cleared). It shows its value in FormatString and is edited in the format that MaskInput
    /// names ("{date}", "{time}" and "{longtime}" stand for the current culture's short date, short
    /// time and long time patterns), which CurrentFormat gives. Focus starts and ends edit mode.
    /// </summary>
    public class DateTimeEditor : DateTimePicker, ISupportInitialize
    {
        private string formatString;
        private string maskInput = "{date} {time}";

        public DateTimeEditor()
        {
            Format = DateTimePickerFormat.Custom;
            ShowCheckBox = true;
            Checked = false;
            CustomFormat = DisplayFormat;
        }

        public event EventHandler AfterDropDown;

        public event EventHandler AfterCloseUp;

        public event EventHandler AfterEnterEditMode;

        public event EventHandler AfterExitEditMode;

        public DefaultableBoolean UseFlatMode { get; set; }

        public DefaultableBoolean UseOsThemes { get; set; }

        /// <summary>The format the value is shown in outside edit mode; empty: the edit format.</summary>
        public string FormatString
        {
            get { return formatString; }
            set
            {
                formatString = value;
                if (!Focused)
                {
                    CustomFormat = DisplayFormat;
                }
            }
        }

        /// <summary>The edit format, with "{date}", "{time}" and "{longtime}" for the current culture's patterns.</summary>
        public string MaskInput
        {
            get { return maskInput; }
            set
            {
                maskInput = value;
                CustomFormat = Focused ? CurrentFormat : DisplayFormat;
            }
        }

        /// <summary>The format the value is edited in: MaskInput with the current culture's patterns in place of its tokens.</summary>
        public string CurrentFormat
        {
            get
            {
                DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
                return Regex.Replace(maskInput ?? string.Empty, @"\{(date|time|longtime)\}", m =>
                    m.Groups[1].Value == "date" ? format.ShortDatePattern
                    : m.Groups[1].Value == "time" ? format.ShortTimePattern
                    : format.LongTimePattern);
            }
        }

        /// <summary>The value, or null when the editor is empty.</summary>
        public System.DateTime? DateTime
        {
            get { return Checked ? base.Value : (System.DateTime?)null; }
            set
            {
                bool wasChecked = Checked;
                System.DateTime old = base.Value;
                if (value.HasValue)
                {
                    base.Value = value.Value;
                }
                Checked = value.HasValue;
                if (wasChecked != Checked && old == base.Value)
                {
                    OnTextChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>The value as a boxed DateTime, or null when the editor is empty; takes null, DBNull or anything convertible to a DateTime.</summary>
        public new object Value
        {
            get { return DateTime; }
            set { DateTime = value == null || value is DBNull ? (System.DateTime?)null : Convert.ToDateTime(value, CultureInfo.CurrentCulture); }
        }

        private string DisplayFormat
        {
            get { return string.IsNullOrEmpty(formatString) ? CurrentFormat : formatString; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>A change of the value, or of whether there is one, changes the text.</summary>
        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            OnTextChanged(EventArgs.Empty);
        }

        protected override void OnDropDown(EventArgs eventargs)
        {
            base.OnDropDown(eventargs);
            AfterDropDown?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnCloseUp(EventArgs eventargs)
        {
            base.OnCloseUp(eventargs);
            AfterCloseUp?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            CustomFormat = CurrentFormat;
            AfterEnterEditMode?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            CustomFormat = DisplayFormat;
            AfterExitEditMode?.Invoke(this, EventArgs.Empty);
        }
    }
}
