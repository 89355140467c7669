using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// Edits how values are written as text: the locale (from the locales it is given) and the
    /// patterns of whole numbers, decimal numbers, dates, times and date-times, each a .NET custom
    /// format, with a sample of a value in the pattern and the locale beside it and the patterns
    /// of the chosen locale to pick from. Choosing another locale takes that locale's date and time
    /// patterns. A pattern that can't format a value of its type (and read it back) is refused:
    /// ValidationResult holds a message for it and an error mark shows beside it.
    /// While FormattersPaused, neither a change of locale nor of a pattern touches the samples or
    /// the patterns, and no ContentChanged is raised; lifting the pause brings the samples up to date.
    /// </summary>
    public class DataTypeFormatEditor : UserControl
    {
        private static readonly DateTime SampleDateTime = new DateTime(2009, 12, 31, 13, 45, 56);
        private const decimal SampleWhole = 1234567m;
        private const decimal SampleDecimal = 1234567.891m;

        private readonly TableLayoutPanel table = new TableLayoutPanel();
        private readonly System.Windows.Forms.Label localeLabel = new System.Windows.Forms.Label();
        private readonly System.Windows.Forms.ComboBox localeComboBox = new System.Windows.Forms.ComboBox();
        private readonly ErrorProvider errorProvider = new ErrorProvider();
        private readonly PatternRow wholesRow;
        private readonly PatternRow decimalsRow;
        private readonly PatternRow dateRow;
        private readonly PatternRow timeRow;
        private readonly PatternRow dateTimeRow;
        private LocaleDescriptor[] localeDescriptors = new LocaleDescriptor[0];
        private DataTypeFormatEditorMode editMode = DataTypeFormatEditorMode.GeographyEditMode | DataTypeFormatEditorMode.DateEditMode | DataTypeFormatEditorMode.TimeEditMode;
        private bool formattersPaused;

        public DataTypeFormatEditor()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            table.AutoSize = true;
            table.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            table.ColumnCount = 3;
            table.RowCount = 6;
            errorProvider.ContainerControl = this;

            localeLabel.Text = "Locale:";
            localeLabel.AutoSize = true;
            localeLabel.Anchor = AnchorStyles.Left;
            localeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            localeComboBox.Width = 200;
            localeComboBox.SelectedIndexChanged += LocaleComboBox_SelectedIndexChanged;
            table.Controls.Add(localeLabel, 0, 0);
            table.Controls.Add(localeComboBox, 1, 0);

            wholesRow = new PatternRow(this, 1, "Whole numbers:", "whole number", PatternKind.Wholes);
            decimalsRow = new PatternRow(this, 2, "Decimal numbers:", "decimal number", PatternKind.Decimals);
            dateRow = new PatternRow(this, 3, "Date:", "date", PatternKind.Date);
            timeRow = new PatternRow(this, 4, "Time:", "time", PatternKind.Time);
            dateTimeRow = new PatternRow(this, 5, "Date and time:", "date and time", PatternKind.DateTime);
            Controls.Add(table);
            RefreshFormatters();
        }

        /// <summary>Raised when the locale or a pattern changes, unless formatters are paused.</summary>
        public event EventHandler ContentChanged;

        private enum PatternKind
        {
            Wholes,
            Decimals,
            Date,
            Time,
            DateTime
        }

        /// <summary>What is shown for editing; rows that aren't edited are hidden and not checked.</summary>
        public DataTypeFormatEditorMode EditMode
        {
            get { return editMode; }
            set
            {
                editMode = value;
                bool geography = (value & DataTypeFormatEditorMode.GeographyEditMode) != 0;
                bool date = (value & DataTypeFormatEditorMode.DateEditMode) != 0;
                bool time = (value & DataTypeFormatEditorMode.TimeEditMode) != 0;
                localeLabel.Visible = geography;
                localeComboBox.Visible = geography;
                wholesRow.Visible = geography;
                decimalsRow.Visible = geography;
                dateRow.Visible = date;
                timeRow.Visible = time;
                dateTimeRow.Visible = date && time;
            }
        }

        /// <summary>While true, locale and pattern changes leave the samples and the patterns alone and raise no ContentChanged.</summary>
        public bool FormattersPaused
        {
            get { return formattersPaused; }
            set
            {
                formattersPaused = value;
                if (!value)
                {
                    RefreshFormatters();
                }
            }
        }

        /// <summary>The locales to choose from; the chosen one stays chosen when it is among them.</summary>
        public LocaleDescriptor[] LocaleDescriptors
        {
            get { return localeDescriptors; }
            set
            {
                LocaleDescriptor selected = SelectedLocale;
                localeDescriptors = value ?? new LocaleDescriptor[0];
                localeComboBox.Items.Clear();
                localeComboBox.Items.AddRange(localeDescriptors.Cast<object>().ToArray());
                SelectedLocale = localeDescriptors.Contains(selected) ? selected : null;
            }
        }

        /// <summary>The chosen locale, one of LocaleDescriptors; null when none is chosen.</summary>
        public LocaleDescriptor SelectedLocale
        {
            get { return localeComboBox.SelectedItem as LocaleDescriptor; }
            set
            {
                if (value == null || !localeComboBox.Items.Contains(value))
                {
                    localeComboBox.SelectedIndex = -1;
                }
                else
                {
                    localeComboBox.SelectedItem = value;
                }
            }
        }

        public string WholesPattern
        {
            get { return wholesRow.Pattern; }
            set { wholesRow.Pattern = value; }
        }

        public string DecimalsPattern
        {
            get { return decimalsRow.Pattern; }
            set { decimalsRow.Pattern = value; }
        }

        public string DatePattern
        {
            get { return dateRow.Pattern; }
            set { dateRow.Pattern = value; }
        }

        public string TimePattern
        {
            get { return timeRow.Pattern; }
            set { timeRow.Pattern = value; }
        }

        public string DateTimePattern
        {
            get { return dateTimeRow.Pattern; }
            set { dateTimeRow.Pattern = value; }
        }

        /// <summary>The pattern of integers, kept for the host; not edited here.</summary>
        public string IntPattern { get; set; }

        /// <summary>The pattern of longs, kept for the host; not edited here.</summary>
        public string LongPattern { get; set; }

        /// <summary>The pattern of doubles, kept for the host; not edited here.</summary>
        public string DoublePattern { get; set; }

        /// <summary>The pattern of floats, kept for the host; not edited here.</summary>
        public string FloatPattern { get; set; }

        /// <summary>The pattern of big decimals, kept for the host; not edited here.</summary>
        public string BigDecimalPattern { get; set; }

        /// <summary>A single pattern, kept for the host; not edited here.</summary>
        public string Pattern { get; set; }

        /// <summary>
        /// The edited patterns checked again: a message for each that can't format a value of its
        /// type in the chosen locale, with the error marks brought up to date.
        /// </summary>
        public IValidationResult ValidationResult
        {
            get
            {
                ValidationResult result = new ValidationResult();
                foreach (PatternRow row in new[] { wholesRow, decimalsRow, dateRow, timeRow, dateTimeRow })
                {
                    string message = row.Visible ? row.Check(Culture) : null;
                    errorProvider.SetError(row.ComboBox, message ?? string.Empty);
                    if (message != null)
                    {
                        result.Messages.Add(message);
                    }
                }
                return result;
            }
        }

        /// <summary>The culture of the chosen locale; the invariant culture when none is chosen or the system doesn't know it.</summary>
        private CultureInfo Culture
        {
            get
            {
                LocaleDescriptor locale = SelectedLocale;
                if (locale == null || string.IsNullOrEmpty(locale.Language))
                {
                    return CultureInfo.InvariantCulture;
                }
                try
                {
                    return CultureInfo.GetCultureInfo(string.IsNullOrEmpty(locale.Country) ? locale.Language : locale.Language + "-" + locale.Country);
                }
                catch (CultureNotFoundException)
                {
                    return CultureInfo.InvariantCulture;
                }
            }
        }

        private void OnContentChanged()
        {
            if (!formattersPaused && ContentChanged != null)
            {
                ContentChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>A locale chosen by the user brings its own date and time patterns.</summary>
        private void LocaleComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (formattersPaused)
            {
                return;
            }
            if (SelectedLocale != null)
            {
                DateTimeFormatInfo format = Culture.DateTimeFormat;
                dateRow.Pattern = format.ShortDatePattern;
                timeRow.Pattern = format.LongTimePattern;
                dateTimeRow.Pattern = format.ShortDatePattern + " " + format.LongTimePattern;
            }
            RefreshFormatters();
            OnContentChanged();
        }

        /// <summary>The patterns of the chosen locale to pick from, and every sample, made again.</summary>
        private void RefreshFormatters()
        {
            CultureInfo culture = Culture;
            DateTimeFormatInfo format = culture.DateTimeFormat;
            wholesRow.SetChoices(new[] { "#,##0", "0" });
            decimalsRow.SetChoices(new[] { "#,##0.00", "0.00", "#,##0.###", "0.###" });
            dateRow.SetChoices(new[] { "yyyy-MM-dd" }.Concat(format.GetAllDateTimePatterns('d')).Concat(format.GetAllDateTimePatterns('D')));
            timeRow.SetChoices(new[] { "HH:mm:ss" }.Concat(format.GetAllDateTimePatterns('T')).Concat(format.GetAllDateTimePatterns('t')));
            dateTimeRow.SetChoices(new[] { "yyyy-MM-dd HH:mm:ss" }.Concat(format.GetAllDateTimePatterns('G')).Concat(format.GetAllDateTimePatterns('g')));
            foreach (PatternRow row in new[] { wholesRow, decimalsRow, dateRow, timeRow, dateTimeRow })
            {
                row.ShowSample(culture);
            }
        }

        /// <summary>One pattern: its label, the pattern with choices to pick from, and a sample.</summary>
        private class PatternRow
        {
            private readonly DataTypeFormatEditor owner;
            private readonly System.Windows.Forms.Label label = new System.Windows.Forms.Label();
            private readonly System.Windows.Forms.Label sampleLabel = new System.Windows.Forms.Label();
            private readonly string kindName;
            private readonly PatternKind kind;

            public PatternRow(DataTypeFormatEditor owner, int row, string text, string kindName, PatternKind kind)
            {
                this.owner = owner;
                this.kindName = kindName;
                this.kind = kind;
                label.Text = text;
                label.AutoSize = true;
                label.Anchor = AnchorStyles.Left;
                ComboBox.DropDownStyle = ComboBoxStyle.DropDown;
                ComboBox.Width = 200;
                ComboBox.TextChanged += ComboBox_TextChanged;
                sampleLabel.AutoSize = true;
                sampleLabel.Anchor = AnchorStyles.Left;
                sampleLabel.ForeColor = SystemColors.GrayText;
                owner.table.Controls.Add(label, 0, row);
                owner.table.Controls.Add(ComboBox, 1, row);
                owner.table.Controls.Add(sampleLabel, 2, row);
            }

            public readonly System.Windows.Forms.ComboBox ComboBox = new System.Windows.Forms.ComboBox();

            public string Pattern
            {
                get { return ComboBox.Text; }
                set { ComboBox.Text = value ?? string.Empty; }
            }

            public bool Visible
            {
                get { return ComboBox.Visible; }
                set
                {
                    label.Visible = value;
                    ComboBox.Visible = value;
                    sampleLabel.Visible = value;
                }
            }

            public void SetChoices(System.Collections.Generic.IEnumerable<string> patterns)
            {
                string pattern = Pattern;
                ComboBox.Items.Clear();
                ComboBox.Items.AddRange(patterns.Distinct().Cast<object>().ToArray());
                Pattern = pattern;
            }

            public void ShowSample(CultureInfo culture)
            {
                string text;
                sampleLabel.Text = Check(culture, out text) == null ? text : "(can't format)";
            }

            /// <summary>Null when the pattern formats a value of its type in the culture; else the message that refuses it.</summary>
            public string Check(CultureInfo culture)
            {
                string text;
                return Check(culture, out text);
            }

            /// <summary>
            /// Formats the sample value with the pattern and reads it back: a pattern is refused
            /// when it is empty, holds no field of its type (a date needs a year, month or day, a
            /// time an hour, minute or second, a number a digit), doesn't format, or gives text
            /// that it can't read.
            /// </summary>
            private string Check(CultureInfo culture, out string text)
            {
                text = null;
                string pattern = Pattern;
                if (string.IsNullOrWhiteSpace(pattern))
                {
                    return string.Format("Enter a {0} pattern.", kindName);
                }
                string refused = string.Format("The {0} pattern \"{1}\" can't format a {0}.", kindName, pattern);
                try
                {
                    switch (kind)
                    {
                        case PatternKind.Wholes:
                        case PatternKind.Decimals:
                            if (pattern.IndexOfAny(new[] { '0', '#' }) < 0)
                            {
                                return refused;
                            }
                            text = (kind == PatternKind.Wholes ? SampleWhole : SampleDecimal).ToString(pattern, culture);
                            decimal.Parse(text, NumberStyles.Any, culture);
                            break;
                        default:
                            bool hasDate = pattern.IndexOfAny(new[] { 'y', 'M', 'd' }) >= 0;
                            bool hasTime = pattern.IndexOfAny(new[] { 'H', 'h', 'm', 's' }) >= 0;
                            if ((kind == PatternKind.Date && !hasDate) || (kind == PatternKind.Time && !hasTime) || (kind == PatternKind.DateTime && !(hasDate && hasTime)))
                            {
                                return refused;
                            }
                            text = SampleDateTime.ToString(pattern, culture);
                            DateTime.ParseExact(text, pattern, culture, DateTimeStyles.NoCurrentDateDefault);
                            break;
                    }
                }
                catch (FormatException)
                {
                    return refused;
                }
                return null;
            }

            private void ComboBox_TextChanged(object sender, EventArgs e)
            {
                if (!owner.formattersPaused)
                {
                    ShowSample(owner.Culture);
                    owner.OnContentChanged();
                }
            }
        }
    }
}
