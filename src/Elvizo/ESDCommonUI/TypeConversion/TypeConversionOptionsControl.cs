/*
 * Edits a ConversionMetadata object. The settings are what to do when a value fails to convert
 * (fail the dataflow, fail the record, or substitute a default value per data type), the locale
 * and format patterns, and whether a null fails for each of four type families. LoadData copies
 * the metadata into the controls with the loading flag raised, so the change handlers fired along
 * the way neither validate nor notify. SaveData writes the controls back into that same object, or
 * into a new one from the factory. Every user edit goes through OnContentChanged, which
 * revalidates the numeric defaults and raises ContentChanged. HasModifyPermission and ReadOnly
 * together decide, in ApplyPermission, which controls are enabled.
 */
namespace Elvizo.ESDCommonUI.TypeConversion
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using Elvizo.IXNEDEX.Controls;
    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
    using Elvizo.IXNEDEX.SAL;
    using Elvizo.IXNEDEX.SAL.BaseClient.Shared;
    using Elvizo.IXNEDEX.SAL.DataTypes;
    using Elvizo.IXNEDEX.SAL.DataTypes.Formatters;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinMaskedEdit;
    using UserControl = Elvizo.IXNEDEX.Controls.UserControl;

    #endregion === Usings ===

    public partial class TypeConversionOptionsControl : UserControl
    {
        #region Fields and Delegates

        /// <summary>
        /// A public delegate field rather than an event, so any holder can assign or invoke it.
        /// OnContentChanged invokes it only while loading is false.
        /// </summary>
        public EventHandler ContentChanged;
        /// <summary>
        /// The metadata given to LoadData. SaveData mutates and returns this same instance, so the
        /// caller's object changes in place; it is null until LoadData runs with a non-null value
        /// or SaveData creates one.
        /// </summary>
        protected ConversionMetadata data;
        /// <summary>
        /// Set for the whole of LoadData so that the CheckedChanged and TextChanged events fired by
        /// assigning control values are not taken as user edits.
        /// </summary>
        protected bool loading;
        protected bool dataflowOverride;
        /// <summary>
        /// Serializes the Date, DateTime and Time defaults to strings in SaveData.
        /// </summary>
        private readonly IInternalDataTypeFormatter internalDataTypeFormatter = new InternalDataTypeFormatter();
        private bool IsReadOnly;

        #endregion

        #region Properties

        /// <summary>
        /// Set by LoadData; combined with ReadOnly in ApplyPermission and
        /// RadioButton_CheckedChanged.
        /// </summary>
        public bool HasModifyPermission { get; set; }

        public bool ReadOnly
        {
            get
            {
                return IsReadOnly;
            }
            // The setter reapplies the enabled state at once, so ReadOnly may be changed after
            // LoadData.
            set
            {
                IsReadOnly = value;
                ApplyPermission();
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// InitLabels must follow InitializeComponent, because the labels are created there; the
        /// fixed texts it sets replace the ones applied from resources.
        /// </summary>
        public TypeConversionOptionsControl()
        {
            InitializeComponent();
            InitLabels();
        }

#endregion

        #region Methods

        /// <summary>
        /// With null metadata only data and HasModifyPermission change: the controls keep their
        /// values, ApplyPermission is not run, and a later SaveData builds a fresh object. The
        /// numeric defaults are stored as invariant-culture strings, so "1234.5" loads as 1234.5 in
        /// any UI culture.
        /// </summary>
        public virtual void LoadData(ConversionMetadata metadata, bool hasModifyPermission)
        {
            loading = true;
            data = metadata;
            this.HasModifyPermission = hasModifyPermission;
            if (metadata != null)
            {
                ApplyPermission();
                // The formatters stay paused while the locale list and selected locale change, and
                // resume before the patterns are assigned.
                dataTypeFormatEditor.FormattersPaused = true;
                // At most one of the three matches. Each assignment raises
                // RadioButton_CheckedChanged, which updates panel1.Enabled even while loading;
                // only the notification in OnContentChanged is suppressed.
                failDataFlowRadioButton.Checked = metadata.DefaultAction == ConversionAction.FailDataflow;
                failRecordRadioButton.Checked = metadata.DefaultAction == ConversionAction.FailDataMap;
                useDefaultValueRadioButton.Checked = metadata.DefaultAction == ConversionAction.UseDefaultValue;
                // The combo uses the DropDownList style, so this text can show only as one of its
                // items, which InitBooleanComboBox adds.
                booelanComboBox.Text = metadata.DefaultBooleanValue;
                doubleUltraMaskedEdit.Value = double.Parse(metadata.DefaultDoubleValue, NumberStyles.Any, CultureInfo.InvariantCulture);
                floatUltraMaskedEdit.Value = float.Parse(metadata.DefaultFloatValue, NumberStyles.Any, CultureInfo.InvariantCulture);
                bigDecimalUltraMaskedEdit.Value = decimal.Parse(metadata.DefaultBigDecimalValue, NumberStyles.Any, CultureInfo.InvariantCulture);
                integerUltraMaskedEdit.Value = int.Parse(metadata.DefaultIntegerValue, NumberStyles.Any, CultureInfo.InvariantCulture);
                longUltraMaskedEdit.Value = long.Parse(metadata.DefaultLongValue, NumberStyles.Any, CultureInfo.InvariantCulture);
                stringTextBox.Text = metadata.DefaultStringValue;
                // A null or empty stored value clears the editor instead of being parsed; the
                // DateTime and Time values below follow the same rule.
                if (!string.IsNullOrEmpty(metadata.DefaultDateValue))
                {
                    dateEditor.Date = Date.Parse(metadata.DefaultDateValue);
                }
                else
                {
                    dateEditor.Date = null;
                }
                if (!string.IsNullOrEmpty(metadata.DefaultDateTimeValue))
                {
                    dateTimeEditor.DateTime = DateTime.Parse(metadata.DefaultDateTimeValue);
                }
                else
                {
                    dateTimeEditor.DateTime = null;
                }
                if (!string.IsNullOrEmpty(metadata.DefaultTimeValue))
                {
                    timeEditor.Time = Time.Parse(metadata.DefaultTimeValue);
                }
                else
                {
                    timeEditor.Time = null;
                }
                dataTypeFormatEditor.LocaleDescriptors = metadata.LocaleDescriptors;
                // Picks the first descriptor whose Country, Language and Variant all equal the
                // stored locale; if none match, the selected locale becomes null.
                dataTypeFormatEditor.SelectedLocale = metadata.LocaleDescriptors.FirstOrDefault(d => d.Country == metadata.Locale.Country && d.Language == metadata.Locale.Language && d.Variant == metadata.Locale.Variant);
                dataTypeFormatEditor.FormattersPaused = false;
                dataTypeFormatEditor.DatePattern = metadata.DatePattern;
                dataTypeFormatEditor.TimePattern = metadata.TimePattern;
                dataTypeFormatEditor.DateTimePattern = metadata.DateTimePattern;
                dataTypeFormatEditor.WholesPattern = metadata.WholesPattern;
                dataTypeFormatEditor.DecimalsPattern = metadata.DecimalsPattern;
                // A checkbox is ticked only for FailForNull; any other NullAction leaves it clear.
                FailForStringCheckBox.Checked = metadata.NullActionString.Equals(NullAction.FailForNull);
                FailForBooleanCheckBox.Checked = metadata.NullActionBoolean.Equals(NullAction.FailForNull);
                FailForNumericCheckBox.Checked = metadata.NullActionNumeric.Equals(NullAction.FailForNull);
                FailForDateCheckBox.Checked = metadata.NullActionDates.Equals(NullAction.FailForNull);
            }
            loading = false;
        }

        /// <summary>
        /// The per-type default values are written only when UseDefaultValue is selected. Under
        /// either fail action the values already on data are kept, while the locale, patterns and
        /// null actions are always written.
        /// </summary>
        public virtual ConversionMetadata SaveData()
        {
            if (data == null)
            {
                // No LoadData with metadata has happened, so a new object comes from the
                // conversion service's factory and is kept in data for later calls.
                data = new ConversionMetadataFactory(ServiceFacade.Instance.ConversionService).Create();
            }
            if (failDataFlowRadioButton.Checked)
            {
                data.DefaultAction = ConversionAction.FailDataflow;
            }
            else if (failRecordRadioButton.Checked)
            {
                data.DefaultAction = ConversionAction.FailDataMap;
            }
            else
            {
                data.DefaultAction = ConversionAction.UseDefaultValue;
                data.DefaultBooleanValue = booelanComboBox.Text;
                // Double, float and decimal are read in the current culture and written in
                // invariant form, matching the invariant parsing in LoadData.
                data.DefaultDoubleValue = double.Parse(doubleUltraMaskedEdit.Value.ToString()).ToString(CultureInfo.InvariantCulture);
                data.DefaultFloatValue = float.Parse(floatUltraMaskedEdit.Value.ToString()).ToString(CultureInfo.InvariantCulture);
                data.DefaultBigDecimalValue = decimal.Parse(bigDecimalUltraMaskedEdit.Value.ToString()).ToString(CultureInfo.InvariantCulture);
                // Integer and long accept only group separators and a leading sign in the current
                // culture: under en-US, "-1,234" becomes -1234 and is stored as "-1234".
                data.DefaultIntegerValue = int.Parse(integerUltraMaskedEdit.Value.ToString(), NumberStyles.AllowThousands | NumberStyles.AllowLeadingSign, CultureInfo.CurrentCulture).ToString(CultureInfo.InvariantCulture);
                data.DefaultLongValue = long.Parse(longUltraMaskedEdit.Value.ToString(), NumberStyles.AllowThousands | NumberStyles.AllowLeadingSign, CultureInfo.CurrentCulture).ToString(CultureInfo.InvariantCulture);
                data.DefaultStringValue = stringTextBox.Text;

                // An empty editor is stored as an empty string, which LoadData turns back into
                // null.
                data.DefaultDateValue = dateEditor.Date.HasValue ? dateEditor.Date.Value.ToString(internalDataTypeFormatter) : string.Empty;
                data.DefaultDateTimeValue = dateTimeEditor.DateTime.HasValue ? dateTimeEditor.DateTime.Value.ToString(internalDataTypeFormatter) : string.Empty;
                data.DefaultTimeValue = timeEditor.Time.HasValue ? timeEditor.Time.Value.ToString(internalDataTypeFormatter) : string.Empty;
            }
            data.Locale = dataTypeFormatEditor.SelectedLocale;
            data.DatePattern = dataTypeFormatEditor.DatePattern;
            data.TimePattern = dataTypeFormatEditor.TimePattern;
            data.DateTimePattern = dataTypeFormatEditor.DateTimePattern;
            data.WholesPattern = dataTypeFormatEditor.WholesPattern;
            data.DecimalsPattern = dataTypeFormatEditor.DecimalsPattern;
            // An unticked box means PassNull, so the only two values written are FailForNull and
            // PassNull.
            data.NullActionString = FailForStringCheckBox.Checked ? NullAction.FailForNull : NullAction.PassNull;
            data.NullActionBoolean = FailForBooleanCheckBox.Checked ? NullAction.FailForNull : NullAction.PassNull;
            data.NullActionNumeric = FailForNumericCheckBox.Checked ? NullAction.FailForNull : NullAction.PassNull;
            data.NullActionDates = FailForDateCheckBox.Checked ? NullAction.FailForNull : NullAction.PassNull;

            return data;
        }

        /// <summary>
        /// Clears error marks, fills the boolean combo with "true" and "false", shows each date and
        /// time editor's current format, sets up the format editor, and aligns the layout columns.
        /// </summary>
        public void Initialize()
        {
            ClearErrorProviders();
            InitBooleanComboBox();
            InitFormatLabels();
            InitDataTypeFormatEditor();
            AlignControls();
        }

        /// <summary>
        /// Each read reruns validation and updates the error marks as a side effect. Messages about
        /// the numeric defaults come first, then those from the format editor.
        /// </summary>
        public IValidationResult ValidationResult
        {
            get
            {
                var result = new ValidationResult();
                result.Append(ValidateTypeConversionFailures()).Append(ValidateDataTypeFormats());
                return result;
            }
        }
        #region Event Handlers

        /// <summary>
        /// Validation runs before ContentChanged, so listeners see the error marks already updated.
        /// During LoadData nothing happens here at all.
        /// </summary>
        protected virtual void OnContentChanged(object sender, EventArgs e)
        {
            if (!this.loading)
            {
                ValidateTypeConversionFailures();
                if (ContentChanged != null)
                {
                    ContentChanged(sender, e);
                }
            }
        }

        void booelanComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnContentChanged(sender, e);
        }

        /// <summary>
        /// Shared by the five numeric editors and the date, time and date-time editors.
        /// </summary>
        void TextBox_TextChanged(object sender, EventArgs e)
        {
            OnContentChanged(sender, e);
        }

        void stringTextBox_TextChanged(object sender, EventArgs e)
        {
            OnContentChanged(sender, e);
        }

        #endregion

        #region Controls Initialization

        private void InitLabels()
        {
            //Labels
            labelBoolean.Text = "Boolean:";
            labelBigDecimal.Text = "Big Decimal:";
            
            labelString.Text = "String";
            labelDate.Text = "Date:";
            labelTime.Text = "Time:";
            labelDateTime.Text = "DateTime:";
            labelInteger.Text = "Integer:";
            labelLong.Text = "Long"; 
            labelFloat.Text = "Float:";
            labelDouble.Text = "Double:";
        }

        private void InitBooleanComboBox()
        {
            // Clearing first keeps a repeated Initialize from listing each value twice.
            booelanComboBox.Items.Clear();
            booelanComboBox.Items.AddRange(new[] { "true", "false" });
        }

        private void InitFormatLabels()
        {
            // Each label shows its editor's CurrentFormat in parentheses. The edit-mode and
            // drop-down handlers below decide when the labels are visible.
            labelDateFormat.Text = string.Format("({0})", dateEditor.CurrentFormat);
            labelDateTimeFormat.Text = string.Format("({0})", dateTimeEditor.CurrentFormat);
            labelTimeFormat.Text = string.Format("({0})", timeEditor.CurrentFormat);
        }

        #endregion

        #region Controls Alignment

        private void AlignControls()
        {
            var alignmentAdjustment = new HorizontalAlignAdjustmentImpl();
            alignmentAdjustment.UpdateControlsWidth(new List<System.Windows.Forms.Control>{mainTableLayoutPanel, }, new List<int> { 0, 2 }, null); //Column indexes: Labels;
        }

        #endregion

        #region Manual Validation

        /// <summary>
        /// Checks only the five numeric defaults, and only while UseDefaultValue is selected. The
        /// boolean, string and date values are not checked here. Each numeric field either adds its
        /// message and marks its editor, or clears its mark. Under a fail action, every mark is
        /// cleared and the result is empty.
        /// </summary>
        private IValidationResult ValidateTypeConversionFailures()
        {
            var result = new ValidationResult();
            if (useDefaultValueRadioButton.Checked)
            {
                double doubleValue;
                // Double, float and decimal use TryParse with the current culture's default number
                // styles.
                if (!double.TryParse(doubleUltraMaskedEdit.Value.ToString(), out doubleValue))
                {
                    result.Messages.Add(TypeConversionResource.InvalidDoubleValueMsg);
                    doubleErrorProvider.SetError(doubleUltraMaskedEdit, TypeConversionResource.InvalidDoubleValueMsg);
                }
                else
                {
                    doubleErrorProvider.SetError(doubleUltraMaskedEdit, string.Empty);
                }
                float floatValue;
                if (!float.TryParse(floatUltraMaskedEdit.Value.ToString(), out floatValue))
                {
                    result.Messages.Add(TypeConversionResource.InvalidFloatValueMsg);
                    floatErrorProvider.SetError(floatUltraMaskedEdit, TypeConversionResource.InvalidFloatValueMsg);
                }
                else
                {
                    floatErrorProvider.SetError(floatUltraMaskedEdit, string.Empty);
                }
                decimal bigDecimalValue;
                if (!decimal.TryParse(bigDecimalUltraMaskedEdit.Value.ToString(), out bigDecimalValue))
                {
                    result.Messages.Add(TypeConversionResource.InvalidBigDecimalValueMsg);
                    bigDecimalErrorProvider.SetError(bigDecimalUltraMaskedEdit, TypeConversionResource.InvalidBigDecimalValueMsg);
                }
                else
                {
                    bigDecimalErrorProvider.SetError(bigDecimalUltraMaskedEdit, string.Empty);
                }
                int integerValue;
                // Integer and long use the same restricted styles as SaveData, so a value that
                // passes here also parses when saved: "2,147,483,647" passes under en-US, while
                // "2,147,483,648" overflows int and is reported.
                if (!int.TryParse(integerUltraMaskedEdit.Value.ToString(), NumberStyles.AllowThousands | NumberStyles.AllowLeadingSign, CultureInfo.CurrentCulture, out integerValue))
                {
                    result.Messages.Add(TypeConversionResource.InvalidIntegerValueMsg);
                    integerErrorProvider.SetError(integerUltraMaskedEdit, TypeConversionResource.InvalidIntegerValueMsg);
                }
                else
                {
                    integerErrorProvider.SetError(integerUltraMaskedEdit, string.Empty);
                }
                long longValue;
                if (!long.TryParse(longUltraMaskedEdit.Value.ToString(), NumberStyles.AllowThousands | NumberStyles.AllowLeadingSign, CultureInfo.CurrentCulture, out longValue))
                {
                    result.Messages.Add(TypeConversionResource.InvalidLongValueMsg);
                    longErrorProvider.SetError(longUltraMaskedEdit, TypeConversionResource.InvalidLongValueMsg);
                }
                else
                {
                    longErrorProvider.SetError(longUltraMaskedEdit, string.Empty);
                }
            }
            else
            {
                ClearErrorProviders();
            }
            return result;
        }

        private IValidationResult ValidateDataTypeFormats()
        {
            // Format errors come entirely from the format editor's own validation.
            return dataTypeFormatEditor.ValidationResult;
        }

        /// <summary>
        /// Setting an empty error string removes the mark from each of the five numeric editors.
        /// </summary>
        private void ClearErrorProviders()
        {
            doubleErrorProvider.SetError(doubleUltraMaskedEdit, string.Empty);
            floatErrorProvider.SetError(floatUltraMaskedEdit, string.Empty);
            bigDecimalErrorProvider.SetError(bigDecimalUltraMaskedEdit, string.Empty);
            integerErrorProvider.SetError(integerUltraMaskedEdit, string.Empty);
            longErrorProvider.SetError(longUltraMaskedEdit, string.Empty);
        }

        /// <summary>
        /// Switching choice raises this for the button being unchecked and for the one being
        /// checked, so OnContentChanged runs twice per switch.
        /// </summary>
        protected void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // The default-value fields can be edited only while UseDefaultValue is chosen, with modify
            // permission and not ReadOnly.
            panel1.Enabled = useDefaultValueRadioButton.Checked && HasModifyPermission && !IsReadOnly;
            OnContentChanged(sender, e);
        }

        /// <summary>
        /// Shared by the four null-handling checkboxes; nothing is validated for them beyond
        /// OnContentChanged.
        /// </summary>
        protected void NullAction_CheckedChanged(object sender, EventArgs e)
        {
            OnContentChanged(sender, e);
        }

        #endregion Manual Validation

        #region Fields

        /// <summary>
        /// The time format hint is visible only while the time editor is in edit mode.
        /// </summary>
        private void timeEditor_AfterEnterEditMode(object sender, EventArgs e)
        {
            labelTimeFormat.Visible = true;
        }

        private void timeEditor_AfterExitEditMode(object sender, EventArgs e)
        {
            labelTimeFormat.Visible = false;
        }

        private void dateTimeEditor_AfterEnterEditMode(object sender, EventArgs e)
        {
            labelDateTimeFormat.Visible = true;
        }

        private void dateTimeEditor_AfterExitEditMode(object sender, EventArgs e)
        {
            labelDateTimeFormat.Visible = false;
        }

        /// <summary>
        /// The hint is hidden while the drop-down is open and shown again once it closes, so it
        /// does not sit beside the open drop-down.
        /// </summary>
        private void dateTimeEditor_AfterDropDown(object sender, EventArgs e)
        {
            labelDateTimeFormat.Visible = false;
        }

        private void dateTimeEditor_AfterCloseUp(object sender, EventArgs e)
        {
            labelDateTimeFormat.Visible = true;
        }

        /// <summary>
        /// The date editor follows the same pattern: the hint shows in edit mode and after
        /// close-up, and hides on exit and while dropped down.
        /// </summary>
        private void dateEditor_AfterCloseUp(object sender, EventArgs e)
        {
            labelDateFormat.Visible = true;
        }

        private void dateEditor_AfterDropDown(object sender, EventArgs e)
        {
            labelDateFormat.Visible = false;
        }

        private void dateEditor_AfterEnterEditMode(object sender, EventArgs e)
        {
            labelDateFormat.Visible = true;
        }

        private void dateEditor_AfterExitEditMode(object sender, EventArgs e)
        {
            labelDateFormat.Visible = false;
        }

        /// <summary>
        /// Despite its name, readOnlyPermission is true when editing is allowed: modify permission
        /// is granted and ReadOnly is false. The boolean combo, numeric editors and string box are
        /// not switched one by one. They sit inside panel1 and follow its state, which also
        /// requires UseDefaultValue.
        /// </summary>
        private void ApplyPermission()
        {
            bool readOnlyPermission = HasModifyPermission && !IsReadOnly;
            failDataFlowRadioButton.Enabled = readOnlyPermission;
            failRecordRadioButton.Enabled = readOnlyPermission;
            useDefaultValueRadioButton.Enabled = readOnlyPermission;
            dateEditor.Enabled = readOnlyPermission;
            timeEditor.Enabled = readOnlyPermission;
            dateTimeEditor.Enabled = readOnlyPermission;
            dataTypeFormatEditor.Enabled = readOnlyPermission;
            panel1.Enabled = readOnlyPermission && useDefaultValueRadioButton.Checked;
            FailForStringCheckBox.Enabled = readOnlyPermission;
            FailForBooleanCheckBox.Enabled = readOnlyPermission;
            FailForNumericCheckBox.Enabled = readOnlyPermission;
            FailForDateCheckBox.Enabled = readOnlyPermission;
        }

        #endregion
        #endregion Methods
    }
}
