// Stand-in for the Infragistics library: text, numeric and masked editors built on TextBox, NumericUpDown and MaskedTextBox.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>
    /// Imitates the editors on plain WinForms controls. UltraTextEditor is a TextBox whose Value is
    /// its text, with buttons docked at its right. UltraNumericEditor is a NumericUpDown that boxes
    /// its decimal Value as int, long or double. UltraMaskedEdit parses numeric masks itself,
    /// filters keystrokes against them and clamps the value on leave; any other mask goes straight
    /// to MaskedTextBox.
    /// </summary>
    public delegate void EditorButtonEventHandler(object sender, EditorButtonEventArgs e);

    public class EditorButtonEventArgs : EventArgs
    {
        internal EditorButtonEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; private set; }
    }

    /// <summary>A button shown inside an editor, at its right; a click raises the editor's EditorButtonClick.</summary>
    public class EditorButton
    {
        internal readonly System.Windows.Forms.Button Control = new System.Windows.Forms.Button { Dock = DockStyle.Right, Width = 20, Text = "...", Cursor = Cursors.Default, TabStop = false };
        private Appearance appearance = new Appearance();

        public EditorButton() { }
        public EditorButton(string key) { Key = key; }

        public string Key { get; set; }
        public object Tag { get; set; }
        public string Text { get { return Control.Text; } set { Control.Text = value; } }
        public int Width { get { return Control.Width; } set { Control.Width = value; } }
        public bool Enabled { get { return Control.Enabled; } set { Control.Enabled = value; } }
        public bool Visible { get; set; } = true;

        public Appearance Appearance
        {
            get { return appearance; }
            set
            {
                appearance = value ?? new Appearance();
                Control.Image = appearance.Picture;
                if (Control.Image != null) Control.Text = "";
            }
        }
    }

    public class EditorButtonsCollection : IEnumerable<EditorButton>
    {
        private readonly List<EditorButton> list = new List<EditorButton>();
        private readonly UltraTextEditor owner;

        internal EditorButtonsCollection(UltraTextEditor owner) { this.owner = owner; }

        public int Count { get { return list.Count; } }
        public EditorButton this[int index] { get { return list[index]; } }
        public EditorButton this[string key] { get { return list.Find(b => b.Key == key); } }

        public EditorButton Add(EditorButton button)
        {
            list.Add(button);
            button.Control.Click += (s, e) => owner.OnEditorButtonClick(button);
            button.Control.Visible = button.Visible;
            owner.Controls.Add(button.Control);
            return button;
        }

        public IEnumerator<EditorButton> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A text editor: a TextBox whose Value is its text (null when empty), with buttons at its right and edit-mode events on focus.</summary>
    public class UltraTextEditor : TextBox, ISupportInitialize
    {
        private Appearance appearance = new Appearance();
        private UIElementBorderStyle borderStyle;

        public UltraTextEditor()
        {
            ButtonsRight = new EditorButtonsCollection(this);
            TextChanged += (s, e) => ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EditorButtonEventHandler EditorButtonClick;
        public event EventHandler ValueChanged;
        public event EventHandler AfterEnterEditMode;
        public event EventHandler AfterExitEditMode;

        public EditorButtonsCollection ButtonsRight { get; private set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        /// <summary>
        /// NullText is only stored in this stub and is never drawn, whereas the real editor shows
        /// it while the value is empty.
        /// </summary>
        public string NullText { get; set; }

        public object Value
        {
            get { return Text.Length == 0 ? null : Text; }
            set { Text = value == null || value is DBNull ? "" : Convert.ToString(value); }
        }

        public new UIElementBorderStyle BorderStyle
        {
            get { return borderStyle; }
            set { borderStyle = value; base.BorderStyle = value == UIElementBorderStyle.None ? System.Windows.Forms.BorderStyle.None : value == UIElementBorderStyle.Solid ? System.Windows.Forms.BorderStyle.FixedSingle : System.Windows.Forms.BorderStyle.Fixed3D; }
        }

        public Appearance Appearance
        {
            get { return appearance; }
            set
            {
                appearance = value ?? new Appearance();
                appearance.Changed += (s, e) => { if (s == appearance) appearance.ApplyTo(this); };
                appearance.ApplyTo(this);
            }
        }

        public void BeginInit() { }
        public void EndInit() { }

        internal void OnEditorButtonClick(EditorButton button) { EditorButtonClick?.Invoke(this, new EditorButtonEventArgs(button)); }

        protected override void OnEnter(EventArgs e) { base.OnEnter(e); AfterEnterEditMode?.Invoke(this, EventArgs.Empty); }
        protected override void OnLeave(EventArgs e) { base.OnLeave(e); AfterExitEditMode?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>A numeric editor on a NumericUpDown: Value is a boxed int (a double when the mask has decimals), kept within MinValue..MaxValue.</summary>
    public class UltraNumericEditor : NumericUpDown
    {
        private string maskInput;

        public UltraNumericEditor()
        {
            Minimum = int.MinValue;
            Maximum = int.MaxValue;
            base.Value = 0;
        }

        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }
        public string NullText { get; set; }
        public char PromptChar { get; set; }
        /// <summary>
        /// PromptChar, FormatString, MaskClipMode and MaskDisplayMode are only stored here, so the
        /// box shows NumericUpDown's own formatting. The real editor formats its display with
        /// FormatString and these mask settings.
        /// </summary>
        public string FormatString { get; set; }
        public UltraWinMaskedEdit.MaskMode MaskClipMode { get; set; }
        public UltraWinMaskedEdit.MaskMode MaskDisplayMode { get; set; }

        /// <summary>The digits allowed, as 'n's; a '.' gives the number of decimals.</summary>
        public string MaskInput
        {
            get { return maskInput; }
            set
            {
                maskInput = value;
                int dot = value == null ? -1 : value.IndexOf('.');
                DecimalPlaces = dot < 0 ? 0 : value.Length - dot - 1;
            }
        }

        public object MinValue { get { return Box(Minimum); } set { Minimum = Convert.ToDecimal(value, CultureInfo.InvariantCulture); } }
        public object MaxValue { get { return Box(Maximum); } set { Maximum = Convert.ToDecimal(value, CultureInfo.InvariantCulture); } }

        public new object Value
        {
            get { return Box(base.Value); }
            set
            {
                // Null and DBNull become 0 here, clamped into MinValue..MaxValue, so this editor
                // can never hold an empty value. The real editor can keep null when it is made
                // nullable.
                decimal d = value == null || value is DBNull ? 0 : Convert.ToDecimal(value, CultureInfo.CurrentCulture);
                base.Value = Math.Max(Minimum, Math.Min(Maximum, d));
            }
        }

        private object Box(decimal d)
        {
            if (DecimalPlaces > 0) return (double)d;
            return d >= int.MinValue && d <= int.MaxValue ? (object)(int)d : (long)d;
        }
    }
}

namespace Infragistics.Win.UltraWinMaskedEdit
{
    public enum MaskMode { Raw, IncludeLiterals, IncludePromptChars, IncludeBoth }
    public enum EditAsType { UseSpecifiedMask, Integer, Double, String }

    /// <summary>A masked editor on a MaskedTextBox. A numeric mask ('-' sign, 'n' digits, ',' groups, '.' decimals) takes a number typed freely
    /// within its digits and shows it grouped; Value is that number (DBNull when empty). Any other mask is used as the box's mask.</summary>
    public class UltraMaskedEdit : MaskedTextBox, ISupportInitialize
    {
        private static readonly Regex NumericMask = new Regex(@"^(-?)([n#,]*)(\.([n#]*))?$");
        private string inputMask;
        private bool numeric, signed;
        private int wholes, decimals;
        private Appearance appearance = new Appearance();

        /// <summary>
        /// EditAs is only stored here, and the value type comes from InputMask alone. In the real
        /// editor, EditAs picks the type the value is edited and returned as.
        /// </summary>
        public EditAsType EditAs { get; set; }
        public object MinValue { get; set; }
        public object MaxValue { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }

        public Appearance Appearance
        {
            get { return appearance; }
            set
            {
                appearance = value ?? new Appearance();
                appearance.Changed += (s, e) => { if (s == appearance) appearance.ApplyTo(this); };
                appearance.ApplyTo(this);
            }
        }

        public string InputMask
        {
            get { return inputMask; }
            set
            {
                inputMask = value;
                Match m = NumericMask.Match(value ?? "");
                numeric = value != null && m.Success;
                if (!numeric) { Mask = value ?? ""; return; }
                Mask = "";
                signed = m.Groups[1].Length > 0;
                wholes = m.Groups[2].Value.Replace(",", "").Length;
                decimals = m.Groups[4].Value.Length;
            }
        }

        public object Value
        {
            get
            {
                if (!numeric) return Text;
                string raw = Raw(Text);
                decimal d;
                if (raw.Length == 0) return DBNull.Value;
                return decimal.TryParse(raw, NumberStyles.Number, CultureInfo.CurrentCulture, out d) ? (object)d : Text;
            }
            set
            {
                if (!numeric || value == null || value is DBNull || !(value is IFormattable)) { Text = value == null || value is DBNull ? "" : Convert.ToString(value); return; }
                decimal d = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                Text = d.ToString(decimals > 0 ? "#,##0." + new string('#', decimals) : "#,##0", CultureInfo.CurrentCulture);
            }
        }

        public void BeginInit() { }
        public void EndInit() { }

        private static string Raw(string text) { return text.Replace(NumberFormatInfo.CurrentInfo.NumberGroupSeparator, "").Trim(); }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!numeric || e.Handled || char.IsControl(e.KeyChar)) return;
            string proposed = Text.Substring(0, SelectionStart) + e.KeyChar + Text.Substring(SelectionStart + SelectionLength);
            string dec = Regex.Escape(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
            string pattern = "^" + (signed ? "-?" : "") + @"\d{0," + wholes + "}" + (decimals > 0 ? "(" + dec + @"\d{0," + decimals + "})?" : "") + "$";
            if (!Regex.IsMatch(Raw(proposed), pattern)) e.Handled = true;
        }

        /// <summary>On leaving, a number is kept within MinValue..MaxValue and shown grouped.</summary>
        protected override void OnLeave(EventArgs e)
        {
            object v = Value;
            if (numeric && v is decimal)
            {
                decimal d = (decimal)v;
                try
                {
                    if (MinValue != null) d = Math.Max(d, Convert.ToDecimal(MinValue, CultureInfo.InvariantCulture));
                    if (MaxValue != null) d = Math.Min(d, Convert.ToDecimal(MaxValue, CultureInfo.InvariantCulture));
                }
                catch (OverflowException) { }
                Value = d;
            }
            base.OnLeave(e);
        }
    }
}
