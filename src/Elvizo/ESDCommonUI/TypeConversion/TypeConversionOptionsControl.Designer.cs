namespace Elvizo.ESDCommonUI.TypeConversion
{
    partial class TypeConversionOptionsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TypeConversionOptionsControl));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.failDataFlowRadioButton = new System.Windows.Forms.RadioButton();
            this.failRecordRadioButton = new System.Windows.Forms.RadioButton();
            this.useDefaultValueRadioButton = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanelFailures = new System.Windows.Forms.TableLayoutPanel();
            this.labelBoolean = new System.Windows.Forms.Label();
            this.booelanComboBox = new System.Windows.Forms.ComboBox();
            this.labelDouble = new System.Windows.Forms.Label();
            this.doubleUltraMaskedEdit = new Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit();
            this.labelFloat = new System.Windows.Forms.Label();
            this.floatUltraMaskedEdit = new Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit();
            this.labelDateTime = new System.Windows.Forms.Label();
            this.dateTimeEditor = new Elvizo.IXNEDEX.Controls.DateTimeEditor();
            this.labelDateTimeFormat = new System.Windows.Forms.Label();
            this.timeEditor = new Elvizo.IXNEDEX.Controls.TimeEditor();
            this.labelTimeFormat = new System.Windows.Forms.Label();
            this.labelTime = new System.Windows.Forms.Label();
            this.labelDate = new System.Windows.Forms.Label();
            this.dateEditor = new Elvizo.IXNEDEX.Controls.DateEditor();
            this.labelDateFormat = new System.Windows.Forms.Label();
            this.stringTextBox = new Elvizo.IXNEDEX.Controls.TextEditor();
            this.labelString = new System.Windows.Forms.Label();
            this.longUltraMaskedEdit = new Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit();
            this.labelLong = new System.Windows.Forms.Label();
            this.labelInteger = new System.Windows.Forms.Label();
            this.integerUltraMaskedEdit = new Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit();
            this.bigDecimalUltraMaskedEdit = new Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit();
            this.labelBigDecimal = new System.Windows.Forms.Label();
            this.doubleErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.floatErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.integerErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.longErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.bevelLebelNullHandling = new Elvizo.IXNEDEX.Controls.BevelLabel();
            this.bevelLabelFailures = new Elvizo.IXNEDEX.Controls.BevelLabel();
            this.bevelLabelPatterns = new Elvizo.IXNEDEX.Controls.BevelLabel();
            this.labelFailuresDescription = new System.Windows.Forms.Label();
            this.labelPatternsDescription = new System.Windows.Forms.Label();
            this.dataTypeFormatEditor = new Elvizo.IXNEDEX.Controls.DataTypeFormatEditor();
            this.label7 = new System.Windows.Forms.Label();
            this.FailForStringCheckBox = new System.Windows.Forms.CheckBox();
            this.FailForBooleanCheckBox = new System.Windows.Forms.CheckBox();
            this.FailForNumericCheckBox = new System.Windows.Forms.CheckBox();
            this.FailForDateCheckBox = new System.Windows.Forms.CheckBox();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.bigDecimalErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel1.SuspendLayout();
            this.tableLayoutPanelFailures.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stringTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.doubleErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.floatErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.integerErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.longErrorProvider)).BeginInit();
            this.mainTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataTypeFormatEditor)).BeginInit();
            this.mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bigDecimalErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // failDataFlowRadioButton
            // 
            resources.ApplyResources(this.failDataFlowRadioButton, "failDataFlowRadioButton");
            this.failDataFlowRadioButton.Name = "failDataFlowRadioButton";
            this.failDataFlowRadioButton.TabStop = true;
            this.failDataFlowRadioButton.UseVisualStyleBackColor = true;
            this.failDataFlowRadioButton.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // failRecordRadioButton
            // 
            resources.ApplyResources(this.failRecordRadioButton, "failRecordRadioButton");
            this.failRecordRadioButton.Name = "failRecordRadioButton";
            this.failRecordRadioButton.TabStop = true;
            this.failRecordRadioButton.UseVisualStyleBackColor = true;
            this.failRecordRadioButton.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // useDefaultValueRadioButton
            // 
            resources.ApplyResources(this.useDefaultValueRadioButton, "useDefaultValueRadioButton");
            this.useDefaultValueRadioButton.Name = "useDefaultValueRadioButton";
            this.useDefaultValueRadioButton.TabStop = true;
            this.useDefaultValueRadioButton.UseVisualStyleBackColor = true;
            this.useDefaultValueRadioButton.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.tableLayoutPanelFailures);
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanelFailures
            // 
            resources.ApplyResources(this.tableLayoutPanelFailures, "tableLayoutPanelFailures");
            this.tableLayoutPanelFailures.Controls.Add(this.labelBoolean, 0, 0);
            this.tableLayoutPanelFailures.Controls.Add(this.booelanComboBox, 1, 0);
            this.tableLayoutPanelFailures.Controls.Add(this.labelDouble, 0, 1);
            this.tableLayoutPanelFailures.Controls.Add(this.doubleUltraMaskedEdit, 1, 1);
            this.tableLayoutPanelFailures.Controls.Add(this.labelFloat, 0, 2);
            this.tableLayoutPanelFailures.Controls.Add(this.floatUltraMaskedEdit, 1, 2);
            this.tableLayoutPanelFailures.Controls.Add(this.labelDateTime, 2, 6);
            this.tableLayoutPanelFailures.Controls.Add(this.dateTimeEditor, 3, 6);
            this.tableLayoutPanelFailures.Controls.Add(this.labelDateTimeFormat, 4, 6);
            this.tableLayoutPanelFailures.Controls.Add(this.timeEditor, 3, 3);
            this.tableLayoutPanelFailures.Controls.Add(this.labelTimeFormat, 4, 3);
            this.tableLayoutPanelFailures.Controls.Add(this.labelTime, 2, 3);
            this.tableLayoutPanelFailures.Controls.Add(this.labelDate, 2, 2);
            this.tableLayoutPanelFailures.Controls.Add(this.dateEditor, 3, 2);
            this.tableLayoutPanelFailures.Controls.Add(this.labelDateFormat, 4, 2);
            this.tableLayoutPanelFailures.Controls.Add(this.stringTextBox, 3, 1);
            this.tableLayoutPanelFailures.Controls.Add(this.labelString, 2, 1);
            this.tableLayoutPanelFailures.Controls.Add(this.longUltraMaskedEdit, 3, 0);
            this.tableLayoutPanelFailures.Controls.Add(this.labelLong, 2, 0);
            this.tableLayoutPanelFailures.Controls.Add(this.labelInteger, 0, 6);
            this.tableLayoutPanelFailures.Controls.Add(this.integerUltraMaskedEdit, 1, 6);
            this.tableLayoutPanelFailures.Controls.Add(this.bigDecimalUltraMaskedEdit, 1, 3);
            this.tableLayoutPanelFailures.Controls.Add(this.labelBigDecimal, 0, 3);
            this.tableLayoutPanelFailures.Name = "tableLayoutPanelFailures";
            // 
            // labelBoolean
            // 
            resources.ApplyResources(this.labelBoolean, "labelBoolean");
            this.labelBoolean.Name = "labelBoolean";
            // 
            // booelanComboBox
            // 
            this.booelanComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.booelanComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.booelanComboBox, "booelanComboBox");
            this.booelanComboBox.Name = "booelanComboBox";
            this.booelanComboBox.SelectedIndexChanged += new System.EventHandler(this.booelanComboBox_SelectedIndexChanged);
            // 
            // labelDouble
            // 
            resources.ApplyResources(this.labelDouble, "labelDouble");
            this.labelDouble.Name = "labelDouble";
            // 
            // doubleUltraMaskedEdit
            // 
            appearance2.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance2, "appearance2");
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            appearance2.ForceApplyResources = "FontData|";
            this.doubleUltraMaskedEdit.Appearance = appearance2;
            this.doubleUltraMaskedEdit.EditAs = Infragistics.Win.UltraWinMaskedEdit.EditAsType.UseSpecifiedMask;
            resources.ApplyResources(this.doubleUltraMaskedEdit, "doubleUltraMaskedEdit");
            this.doubleUltraMaskedEdit.InputMask = "-n,nnn,nnn,nnn,nnn,nnn,nnn.nnnnnn";
            this.doubleUltraMaskedEdit.MaxValue = 9.2233720368547758E+18D;
            this.doubleUltraMaskedEdit.MinValue = -9.2233720368547758E+18D;
            this.doubleUltraMaskedEdit.Name = "doubleUltraMaskedEdit";
            this.doubleUltraMaskedEdit.PromptChar = ' ';
            this.doubleUltraMaskedEdit.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // labelFloat
            // 
            resources.ApplyResources(this.labelFloat, "labelFloat");
            this.labelFloat.Name = "labelFloat";
            // 
            // floatUltraMaskedEdit
            // 
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance5, "appearance5");
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            appearance5.ForceApplyResources = "FontData|";
            this.floatUltraMaskedEdit.Appearance = appearance5;
            this.floatUltraMaskedEdit.EditAs = Infragistics.Win.UltraWinMaskedEdit.EditAsType.UseSpecifiedMask;
            this.floatUltraMaskedEdit.InputMask = "-n,nnn,nnn,nnn,nnn,nnn,nnn.nnnnnn";
            resources.ApplyResources(this.floatUltraMaskedEdit, "floatUltraMaskedEdit");
            this.floatUltraMaskedEdit.MaxValue = 9.223372E+18F;
            this.floatUltraMaskedEdit.MinValue = -9.223372E+18F;
            this.floatUltraMaskedEdit.Name = "floatUltraMaskedEdit";
            this.floatUltraMaskedEdit.PromptChar = ' ';
            this.floatUltraMaskedEdit.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // labelDateTime
            // 
            resources.ApplyResources(this.labelDateTime, "labelDateTime");
            this.labelDateTime.Name = "labelDateTime";
            // 
            // dateTimeEditor
            // 
            this.dateTimeEditor.DateTime = null;
            this.dateTimeEditor.FormatString = "M/d/yyyy h:mm tt";
            resources.ApplyResources(this.dateTimeEditor, "dateTimeEditor");
            this.dateTimeEditor.MaskInput = "{date} {time}";
            this.dateTimeEditor.Name = "dateTimeEditor";
            this.dateTimeEditor.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.dateTimeEditor.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.dateTimeEditor.Value = null;
            this.dateTimeEditor.AfterDropDown += new System.EventHandler(this.dateTimeEditor_AfterDropDown);
            this.dateTimeEditor.AfterCloseUp += new System.EventHandler(this.dateTimeEditor_AfterCloseUp);
            this.dateTimeEditor.AfterEnterEditMode += new System.EventHandler(this.dateTimeEditor_AfterEnterEditMode);
            this.dateTimeEditor.AfterExitEditMode += new System.EventHandler(this.dateTimeEditor_AfterExitEditMode);
            this.dateTimeEditor.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // labelDateTimeFormat
            // 
            resources.ApplyResources(this.labelDateTimeFormat, "labelDateTimeFormat");
            this.labelDateTimeFormat.Name = "labelDateTimeFormat";
            // 
            // timeEditor
            // 
            this.timeEditor.DateTime = null;
            this.timeEditor.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.timeEditor.FormatString = "h:mm:ss tt";
            resources.ApplyResources(this.timeEditor, "timeEditor");
            this.timeEditor.MaskInput = "{longtime}";
            this.timeEditor.Name = "timeEditor";
            this.timeEditor.Time = null;
            this.timeEditor.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.timeEditor.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.timeEditor.Value = null;
            this.timeEditor.AfterEnterEditMode += new System.EventHandler(this.timeEditor_AfterEnterEditMode);
            this.timeEditor.AfterExitEditMode += new System.EventHandler(this.timeEditor_AfterExitEditMode);
            this.timeEditor.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // labelTimeFormat
            // 
            resources.ApplyResources(this.labelTimeFormat, "labelTimeFormat");
            this.labelTimeFormat.Name = "labelTimeFormat";
            // 
            // labelTime
            // 
            resources.ApplyResources(this.labelTime, "labelTime");
            this.labelTime.Name = "labelTime";
            // 
            // labelDate
            // 
            resources.ApplyResources(this.labelDate, "labelDate");
            this.labelDate.Name = "labelDate";
            // 
            // dateEditor
            // 
            this.dateEditor.Date = null;
            this.dateEditor.DateTime = null;
            this.dateEditor.FormatString = "M/d/yyyy";
            resources.ApplyResources(this.dateEditor, "dateEditor");
            this.dateEditor.MaskInput = "{date}";
            this.dateEditor.Name = "dateEditor";
            this.dateEditor.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.dateEditor.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.dateEditor.Value = null;
            this.dateEditor.AfterDropDown += new System.EventHandler(this.dateEditor_AfterDropDown);
            this.dateEditor.AfterCloseUp += new System.EventHandler(this.dateEditor_AfterCloseUp);
            this.dateEditor.AfterEnterEditMode += new System.EventHandler(this.dateEditor_AfterEnterEditMode);
            this.dateEditor.AfterExitEditMode += new System.EventHandler(this.dateEditor_AfterExitEditMode);
            this.dateEditor.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // labelDateFormat
            // 
            resources.ApplyResources(this.labelDateFormat, "labelDateFormat");
            this.labelDateFormat.Name = "labelDateFormat";
            // 
            // stringTextBox
            // 
            resources.ApplyResources(this.stringTextBox, "stringTextBox");
            this.stringTextBox.Name = "stringTextBox";
            this.stringTextBox.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.stringTextBox.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.stringTextBox.TextChanged += new System.EventHandler(this.stringTextBox_TextChanged);
            // 
            // labelString
            // 
            resources.ApplyResources(this.labelString, "labelString");
            this.labelString.Name = "labelString";
            // 
            // longUltraMaskedEdit
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "FontData|";
            this.longUltraMaskedEdit.Appearance = appearance1;
            this.longUltraMaskedEdit.EditAs = Infragistics.Win.UltraWinMaskedEdit.EditAsType.UseSpecifiedMask;
            this.longUltraMaskedEdit.InputMask = "-n,nnn,nnn,nnn,nnn,nnn,nnn";
            resources.ApplyResources(this.longUltraMaskedEdit, "longUltraMaskedEdit");
            this.longUltraMaskedEdit.MaxValue = 9223372036854775807;
            this.longUltraMaskedEdit.MinValue = -9223372036854775808;
            this.longUltraMaskedEdit.Name = "longUltraMaskedEdit";
            this.longUltraMaskedEdit.PromptChar = ' ';
            this.longUltraMaskedEdit.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // labelLong
            // 
            resources.ApplyResources(this.labelLong, "labelLong");
            this.labelLong.Name = "labelLong";
            // 
            // labelInteger
            // 
            resources.ApplyResources(this.labelInteger, "labelInteger");
            this.labelInteger.Name = "labelInteger";
            // 
            // integerUltraMaskedEdit
            // 
            appearance4.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance4, "appearance4");
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            appearance4.ForceApplyResources = "FontData|";
            this.integerUltraMaskedEdit.Appearance = appearance4;
            this.integerUltraMaskedEdit.EditAs = Infragistics.Win.UltraWinMaskedEdit.EditAsType.UseSpecifiedMask;
            resources.ApplyResources(this.integerUltraMaskedEdit, "integerUltraMaskedEdit");
            this.integerUltraMaskedEdit.InputMask = "-n,nnn,nnn,nnn";
            this.integerUltraMaskedEdit.MaxValue = 2147483647;
            this.integerUltraMaskedEdit.MinValue = -2147483648;
            this.integerUltraMaskedEdit.Name = "integerUltraMaskedEdit";
            this.integerUltraMaskedEdit.PromptChar = ' ';
            this.integerUltraMaskedEdit.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // bigDecimalUltraMaskedEdit
            // 
            appearance3.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance3, "appearance3");
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            appearance3.ForceApplyResources = "FontData|";
            this.bigDecimalUltraMaskedEdit.Appearance = appearance3;
            this.bigDecimalUltraMaskedEdit.EditAs = Infragistics.Win.UltraWinMaskedEdit.EditAsType.UseSpecifiedMask;
            this.bigDecimalUltraMaskedEdit.InputMask = "-n,nnn,nnn,nnn,nnn,nnn,nnn.nnnnnn";
            resources.ApplyResources(this.bigDecimalUltraMaskedEdit, "bigDecimalUltraMaskedEdit");
            this.bigDecimalUltraMaskedEdit.Name = "bigDecimalUltraMaskedEdit";
            this.bigDecimalUltraMaskedEdit.PromptChar = ' ';
            this.bigDecimalUltraMaskedEdit.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // labelBigDecimal
            // 
            resources.ApplyResources(this.labelBigDecimal, "labelBigDecimal");
            this.labelBigDecimal.Name = "labelBigDecimal";
            // 
            // doubleErrorProvider
            // 
            this.doubleErrorProvider.ContainerControl = this;
            // 
            // floatErrorProvider
            // 
            this.floatErrorProvider.ContainerControl = this;
            // 
            // integerErrorProvider
            // 
            this.integerErrorProvider.ContainerControl = this;
            // 
            // longErrorProvider
            // 
            this.longErrorProvider.ContainerControl = this;
            // 
            // mainTableLayoutPanel
            // 
            resources.ApplyResources(this.mainTableLayoutPanel, "mainTableLayoutPanel");
            this.mainTableLayoutPanel.Controls.Add(this.bevelLebelNullHandling, 0, 9);
            this.mainTableLayoutPanel.Controls.Add(this.failDataFlowRadioButton, 0, 2);
            this.mainTableLayoutPanel.Controls.Add(this.panel1, 0, 5);
            this.mainTableLayoutPanel.Controls.Add(this.failRecordRadioButton, 0, 3);
            this.mainTableLayoutPanel.Controls.Add(this.useDefaultValueRadioButton, 0, 4);
            this.mainTableLayoutPanel.Controls.Add(this.bevelLabelFailures, 0, 0);
            this.mainTableLayoutPanel.Controls.Add(this.bevelLabelPatterns, 0, 6);
            this.mainTableLayoutPanel.Controls.Add(this.labelFailuresDescription, 0, 1);
            this.mainTableLayoutPanel.Controls.Add(this.labelPatternsDescription, 0, 7);
            this.mainTableLayoutPanel.Controls.Add(this.dataTypeFormatEditor, 0, 8);
            this.mainTableLayoutPanel.Controls.Add(this.label7, 0, 10);
            this.mainTableLayoutPanel.Controls.Add(this.FailForStringCheckBox, 0, 11);
            this.mainTableLayoutPanel.Controls.Add(this.FailForBooleanCheckBox, 0, 12);
            this.mainTableLayoutPanel.Controls.Add(this.FailForNumericCheckBox, 0, 13);
            this.mainTableLayoutPanel.Controls.Add(this.FailForDateCheckBox, 0, 14);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            // 
            // bevelLebelNullHandling
            // 
            resources.ApplyResources(this.bevelLebelNullHandling, "bevelLebelNullHandling");
            this.bevelLebelNullHandling.Name = "bevelLebelNullHandling";
            // 
            // bevelLabelFailures
            // 
            resources.ApplyResources(this.bevelLabelFailures, "bevelLabelFailures");
            this.bevelLabelFailures.Name = "bevelLabelFailures";
            // 
            // bevelLabelPatterns
            // 
            resources.ApplyResources(this.bevelLabelPatterns, "bevelLabelPatterns");
            this.bevelLabelPatterns.Name = "bevelLabelPatterns";
            // 
            // labelFailuresDescription
            // 
            resources.ApplyResources(this.labelFailuresDescription, "labelFailuresDescription");
            this.labelFailuresDescription.Name = "labelFailuresDescription";
            // 
            // labelPatternsDescription
            // 
            resources.ApplyResources(this.labelPatternsDescription, "labelPatternsDescription");
            this.labelPatternsDescription.Name = "labelPatternsDescription";
            // 
            // dataTypeFormatEditor
            // 
            resources.ApplyResources(this.dataTypeFormatEditor, "dataTypeFormatEditor");
            this.dataTypeFormatEditor.BackColor = System.Drawing.SystemColors.Control;
            this.dataTypeFormatEditor.BigDecimalPattern = "";
            this.dataTypeFormatEditor.DatePattern = "";
            this.dataTypeFormatEditor.DateTimePattern = "";
            this.dataTypeFormatEditor.DecimalsPattern = "";
            this.dataTypeFormatEditor.DoublePattern = "";
            this.dataTypeFormatEditor.EditMode = ((Elvizo.IXNEDEX.Controls.DataTypeFormatEditorMode)(((Elvizo.IXNEDEX.Controls.DataTypeFormatEditorMode.GeographyEditMode | Elvizo.IXNEDEX.Controls.DataTypeFormatEditorMode.DateEditMode)
                        | Elvizo.IXNEDEX.Controls.DataTypeFormatEditorMode.TimeEditMode)));
            this.dataTypeFormatEditor.FloatPattern = "";
            this.dataTypeFormatEditor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.dataTypeFormatEditor.IntPattern = "";
            this.dataTypeFormatEditor.LocaleDescriptors = new Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base.LocaleDescriptor[0];
            this.dataTypeFormatEditor.LongPattern = "";
            this.dataTypeFormatEditor.Name = "dataTypeFormatEditor";
            this.dataTypeFormatEditor.Pattern = null;
            this.dataTypeFormatEditor.SelectedLocale = null;
            this.dataTypeFormatEditor.TimePattern = "";
            this.dataTypeFormatEditor.WholesPattern = "";
            this.dataTypeFormatEditor.ContentChanged += new System.EventHandler(this.OnContentChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // FailForStringCheckBox
            // 
            resources.ApplyResources(this.FailForStringCheckBox, "FailForStringCheckBox");
            this.FailForStringCheckBox.Name = "FailForStringCheckBox";
            this.FailForStringCheckBox.UseVisualStyleBackColor = true;
            this.FailForStringCheckBox.CheckedChanged += new System.EventHandler(this.NullAction_CheckedChanged);
            // 
            // FailForBooleanCheckBox
            // 
            resources.ApplyResources(this.FailForBooleanCheckBox, "FailForBooleanCheckBox");
            this.FailForBooleanCheckBox.Name = "FailForBooleanCheckBox";
            this.FailForBooleanCheckBox.UseVisualStyleBackColor = true;
            this.FailForBooleanCheckBox.CheckedChanged += new System.EventHandler(this.NullAction_CheckedChanged);
            // 
            // FailForNumericCheckBox
            // 
            resources.ApplyResources(this.FailForNumericCheckBox, "FailForNumericCheckBox");
            this.FailForNumericCheckBox.Name = "FailForNumericCheckBox";
            this.FailForNumericCheckBox.UseVisualStyleBackColor = true;
            this.FailForNumericCheckBox.CheckedChanged += new System.EventHandler(this.NullAction_CheckedChanged);
            // 
            // FailForDateCheckBox
            // 
            resources.ApplyResources(this.FailForDateCheckBox, "FailForDateCheckBox");
            this.FailForDateCheckBox.Name = "FailForDateCheckBox";
            this.FailForDateCheckBox.UseVisualStyleBackColor = true;
            this.FailForDateCheckBox.CheckedChanged += new System.EventHandler(this.NullAction_CheckedChanged);
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Controls.Add(this.mainTableLayoutPanel);
            this.mainPanel.Name = "mainPanel";
            // 
            // bigDecimalErrorProvider
            // 
            this.bigDecimalErrorProvider.ContainerControl = this;
            // 
            // TypeConversionOptionsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.mainPanel);
            this.Name = "TypeConversionOptionsControl";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanelFailures.ResumeLayout(false);
            this.tableLayoutPanelFailures.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stringTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.doubleErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.floatErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.integerErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.longErrorProvider)).EndInit();
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataTypeFormatEditor)).EndInit();
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bigDecimalErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected System.Windows.Forms.RadioButton failDataFlowRadioButton;
        protected System.Windows.Forms.RadioButton failRecordRadioButton;
        protected System.Windows.Forms.RadioButton useDefaultValueRadioButton;
        protected System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelString;
        private System.Windows.Forms.Label labelLong;
        private System.Windows.Forms.Label labelInteger;
        private System.Windows.Forms.Label labelFloat;
        private System.Windows.Forms.Label labelDouble;
        protected System.Windows.Forms.ComboBox booelanComboBox;
        private System.Windows.Forms.Label labelBoolean;
        private System.Windows.Forms.ErrorProvider doubleErrorProvider;
        private System.Windows.Forms.ErrorProvider floatErrorProvider;
        private System.Windows.Forms.ErrorProvider integerErrorProvider;
        private System.Windows.Forms.ErrorProvider longErrorProvider;
        protected Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit longUltraMaskedEdit;
        protected Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit integerUltraMaskedEdit;
        protected Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit floatUltraMaskedEdit;
        protected Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit doubleUltraMaskedEdit;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelFailures;
        protected System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
        protected System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Label labelTime;
        private System.Windows.Forms.Label labelDate;
        private System.Windows.Forms.Label labelDateTime;
        protected Elvizo.IXNEDEX.Controls.DateEditor dateEditor;
        protected Elvizo.IXNEDEX.Controls.TimeEditor timeEditor;
        protected Elvizo.IXNEDEX.Controls.DateTimeEditor dateTimeEditor;
        private System.Windows.Forms.Label labelTimeFormat;
        private System.Windows.Forms.Label labelDateFormat;
        private System.Windows.Forms.Label labelDateTimeFormat;
        protected Elvizo.IXNEDEX.Controls.TextEditor stringTextBox;
        private Elvizo.IXNEDEX.Controls.BevelLabel bevelLabelFailures;
        private Elvizo.IXNEDEX.Controls.BevelLabel bevelLabelPatterns;
        private System.Windows.Forms.Label labelFailuresDescription;
        private System.Windows.Forms.Label labelPatternsDescription;
        private Elvizo.IXNEDEX.Controls.DataTypeFormatEditor dataTypeFormatEditor;
        protected Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit bigDecimalUltraMaskedEdit;
        private System.Windows.Forms.Label labelBigDecimal;
        private System.Windows.Forms.ErrorProvider bigDecimalErrorProvider;
        private Elvizo.IXNEDEX.Controls.BevelLabel bevelLebelNullHandling;
        private System.Windows.Forms.CheckBox FailForStringCheckBox;
        private System.Windows.Forms.CheckBox FailForBooleanCheckBox;
        private System.Windows.Forms.CheckBox FailForNumericCheckBox;
        private System.Windows.Forms.CheckBox FailForDateCheckBox;
        private System.Windows.Forms.Label label7;
    }
}
