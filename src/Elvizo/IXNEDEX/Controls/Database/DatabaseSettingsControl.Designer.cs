using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Shared;
using Elvizo.IXNEDEX.CM;
using Elvizo.ESDCommonUI;

namespace Elvizo.IXNEDEX.Controls.Database
{
    partial class DatabaseSettingsControl
    {
        private System.Windows.Forms.ErrorProvider stageOptionsErrorProvider;
        private System.Windows.Forms.ErrorProvider InternalKeyUsedErrorProvider;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;        
        private UltraGrid dataflowOptionsUltraGrid;        
        private UltraDataSource ultraDataSource1;
        private System.ComponentModel.IContainer components;
        private HeaderLabel headerLabel1;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseSettingsControl));
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn nameColumnLayout = new Infragistics.Win.UltraWinGrid.UltraGridColumn(nameLabel, -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
            Infragistics.Win.UltraWinGrid.UltraGridColumn valueColumnLayout = new Infragistics.Win.UltraWinGrid.UltraGridColumn(valueLabel);
            Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance50 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance51 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance53 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance54 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance55 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance56 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance57 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance58 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(nameLabel);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn(valueLabel);
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.noResultsCheckbox = new System.Windows.Forms.CheckBox();
            this.previwerPanel = new Panel();
            this.Previewer = new Elvizo.ESDCommonUI.FilePreview();
            this.BottomConnectionPanel = new Panel();
            this.FieldGrid = new Grid();
            this.TopConnectionPanel = new Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.CreateTableButton = new System.Windows.Forms.Button();
            this.RunWhereButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.ConnectionCombo = new Combo();
            this.label2 = new System.Windows.Forms.Label();
            this.ManageConnectionButton = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.TableBox = new TextEditor();
            this.WhereBox = new SQLTextEditor();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.SortControl = new Elvizo.ESDCommonUI.SortDialogControl();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.RuntimePanel = new Panel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.SinkControl = new DatabaseSinkRuntimeControl();
            this.SourceControl = new DatabaseSourceRuntimeUserControl();
            this.tableLayoutPanel4= new System.Windows.Forms.TableLayoutPanel();
            this.headerLabel1 = new HeaderLabel();
            this.dataflowOptionsUltraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.tabControl1 = new TabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraDataSource1 = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.stageOptionsErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.InternalKeyUsedErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.ultraTabPageControl1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.previwerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Previewer)).BeginInit();
            this.BottomConnectionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FieldGrid)).BeginInit();
            this.TopConnectionPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ConnectionCombo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TableBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WhereBox)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SortControl)).BeginInit();
            this.ultraTabPageControl3.SuspendLayout();
            this.RuntimePanel.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SinkControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SourceControl)).BeginInit();
            this.tableLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataflowOptionsUltraGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).BeginInit();
            this.tabControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stageOptionsErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InternalKeyUsedErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();            
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.tableLayoutPanel2);
            resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.noResultsCheckbox, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.previwerPanel, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.BottomConnectionPanel, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.TopConnectionPanel, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";            
            // 
            // noResultsCheckbox
            // 
            resources.ApplyResources(this.noResultsCheckbox, "noResultsCheckbox");
            this.noResultsCheckbox.Checked = true;
            this.noResultsCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.noResultsCheckbox.Name = "noResultsCheckbox";
            this.noResultsCheckbox.UseVisualStyleBackColor = true;
            this.noResultsCheckbox.CheckedChanged += new System.EventHandler(this.noResultsCheckbox_CheckedChanged);
            // 
            // previwerPanel
            // 
            this.previwerPanel.Controls.Add(this.Previewer);
            resources.ApplyResources(this.previwerPanel, "previwerPanel");
            this.previwerPanel.Name = "previwerPanel";
            //
            // Previewer
            // 
            this.Previewer.BackColor = System.Drawing.Color.White;
            this.Previewer.DataSource = null;
            resources.ApplyResources(this.Previewer, "Previewer");
            this.Previewer.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Previewer.Name = "Previewer";
            this.Previewer.NoDataMessage = "File Not Found";
            this.Previewer.ReadOnly = false;
            this.Previewer.TabStop = false;
            // 
            // BottomConnectionPanel
            // 
            this.BottomConnectionPanel.BackColor = System.Drawing.Color.Transparent;
            this.BottomConnectionPanel.Controls.Add(this.FieldGrid);
            resources.ApplyResources(this.BottomConnectionPanel, "BottomConnectionPanel");
            this.BottomConnectionPanel.Name = "BottomConnectionPanel";
            // 
            // FieldGrid
            // 
            this.FieldGrid.AllowDrop = true;
            this.FieldGrid.Cursor = System.Windows.Forms.Cursors.Default;
            appearance14.BackColor = System.Drawing.SystemColors.Window;
            this.FieldGrid.DisplayLayout.Appearance = appearance14;
            this.FieldGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance16.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            resources.ApplyResources(appearance16.FontData, "appearance14.FontData");
            appearance16.ForceApplyResources = "FontData";
            this.FieldGrid.DisplayLayout.CaptionAppearance = appearance16;
            this.FieldGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.FieldGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.FieldGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.FieldGrid.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.FieldGrid.DisplayLayout.Override.AllowGroupMoving = Infragistics.Win.UltraWinGrid.AllowGroupMoving.NotAllowed;
            this.FieldGrid.DisplayLayout.Override.AllowGroupSwapping = Infragistics.Win.UltraWinGrid.AllowGroupSwapping.NotAllowed;
            this.FieldGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            appearance17.BackColor = System.Drawing.SystemColors.Window;
            this.FieldGrid.DisplayLayout.Override.CellAppearance = appearance17;
            this.FieldGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            this.FieldGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance18.BackColor = System.Drawing.SystemColors.Window;
            this.FieldGrid.DisplayLayout.Override.TemplateAddRowCellAppearance = appearance18;
            this.FieldGrid.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControlOnLastCell;
            resources.ApplyResources(this.FieldGrid, "FieldGrid");
            this.FieldGrid.Name = "FieldGrid";
            this.FieldGrid.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.FieldGrid.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.FieldGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.FieldGrid_InitializeLayout);
            this.FieldGrid.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.FieldGrid_BeforeEnterEditMode);            
            // 
            // TopConnectionPanel
            // 
            resources.ApplyResources(this.TopConnectionPanel, "TopConnectionPanel");
            this.TopConnectionPanel.BackColor = System.Drawing.Color.Transparent;
            this.TopConnectionPanel.Controls.Add(this.tableLayoutPanel1);
            this.TopConnectionPanel.Name = "TopConnectionPanel";
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.CreateTableButton, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.RunWhereButton, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.ConnectionCombo, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.ManageConnectionButton, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.TableBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.WhereBox, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";           
            // 
            // CreateTableButton
            // 
            resources.ApplyResources(this.CreateTableButton, "CreateTableButton");
            this.CreateTableButton.Name = "CreateTableButton";
            this.CreateTableButton.Click += new EventHandler(CreateTable_Click);
            // 
            // RunWhereButton
            // 
            resources.ApplyResources(this.RunWhereButton, "RunWhereButton");
            this.RunWhereButton.Name = "RunWhereButton";
            this.RunWhereButton.Click += new System.EventHandler(this.RunWhereButton_Click);            
            //
            // Label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            //ConnectionCombo
            //
            resources.ApplyResources(this.ConnectionCombo, "ConnectionCombo");
            this.ConnectionCombo.Cursor = System.Windows.Forms.Cursors.Default;
            appearance15.BackColor = System.Drawing.SystemColors.Window;
            this.ConnectionCombo.DisplayLayout.Appearance = appearance15;
            appearance41.BackColor = System.Drawing.SystemColors.Window;
            this.ConnectionCombo.DisplayLayout.Override.CellAppearance = appearance41;
            appearance49.BackColor = System.Drawing.SystemColors.Highlight;
            appearance49.BorderColor = System.Drawing.SystemColors.ActiveBorder;            
            appearance49.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ConnectionCombo.DisplayLayout.Override.SelectedRowAppearance = appearance49;
            appearance50.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            scrollBarLook1.Appearance = appearance50;
            this.ConnectionCombo.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.ConnectionCombo.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.ConnectionCombo.Name = "ConnectionCombo";
            this.ConnectionCombo.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.ConnectionCombo.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.ConnectionCombo.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ConnectionCombo_InitializeLayout);
            this.ConnectionCombo.ValueChanged += new System.EventHandler(this.ConnectionCombo_ValueChanged);
            this.ConnectionCombo.Resize += new System.EventHandler(this.ConnectionCombo_Resize);
            //
            // Label2
            //
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // ManageConnectionButton            
            // 
            resources.ApplyResources(this.ManageConnectionButton, "ManageConnectionButton");
            this.ManageConnectionButton.Name = "ManageConnectionButton";
            this.ManageConnectionButton.Click += new System.EventHandler(this.ManageConnectionButton_Click);
            // 
            // Label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";            
            // 
            // TableBox
            // 
            resources.ApplyResources(this.TableBox, "TableBox");
            resources.ApplyResources(appearance21.FontData, "appearance21.FontData");
            appearance21.ForceApplyResources = "FontData";
            editorButton1.Appearance = appearance21;
            resources.ApplyResources(editorButton1, "editorButton1");
            editorButton1.Width = 20;
            this.TableBox.ButtonsRight.Add(editorButton1);
            this.TableBox.Name = "TableBox";
            this.TableBox.ReadOnly = true;
            this.TableBox.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.TableBox.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.TableBox.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.TableBox_EditorButtonClick);
            // 
            // WhereBox
            // 
            resources.ApplyResources(this.WhereBox, "WhereBox");
            this.WhereBox.BackColor = System.Drawing.SystemColors.Control;            
            this.WhereBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;            
            this.WhereBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.WhereBox.Name = "WhereBox";
            this.WhereBox.ShowLineNumbers = false;
            this.WhereBox.SqlText = "";            
            this.WhereBox.WhereClauseOnly = true;
            this.WhereBox.SqlStatementChanged += new System.EventHandler(this.WhereBox_TextChanged);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.SortControl);
            resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";            
            // 
            // SortControl
            // 
            this.SortControl.AllowAdvancedOptions = true;
            this.SortControl.BackColor = System.Drawing.Color.Transparent;
            this.SortControl.DataSource = ((System.Collections.Generic.List<Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile.SortColumn>)(resources.GetObject("SortControl.DataSource")));
            resources.ApplyResources(this.SortControl, "SortControl");
            this.SortControl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.SortControl.Name = "SortControl";
            this.SortControl.ReadOnly = false;
            this.SortControl.SortConfiguration = null;
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.RuntimePanel);
            resources.ApplyResources(this.ultraTabPageControl3, "ultraTabPageControl3");
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";            
            // 
            // RuntimePanel
            // 
            this.RuntimePanel.BackColor = System.Drawing.Color.Transparent;
            this.RuntimePanel.Controls.Add(this.tableLayoutPanel3);
            resources.ApplyResources(this.RuntimePanel, "RuntimePanel");
            this.RuntimePanel.Name = "RuntimePanel";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.SinkControl, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.SourceControl, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel4, 0, 2);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // SinkControl
            // 
            resources.ApplyResources(this.SinkControl, "SinkControl");
            this.SinkControl.BackColor = System.Drawing.Color.Transparent;
            this.SinkControl.BatchCommitThreshold = ((long)(1));
            this.SinkControl.CommitBatchCount = 1;
            this.SinkControl.Drop = false;
            this.SinkControl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.SinkControl.Name = "SinkControl";
            this.SinkControl.OutputMode = 0;
            this.SinkControl.ReadOnly = false;
            this.SinkControl.Truncate = false;            
            // 
            // SourceControl
            // 
            resources.ApplyResources(this.SourceControl, "SourceControl");
            this.SourceControl.BackColor = System.Drawing.Color.Transparent;
            this.SourceControl.FirstRecord = 0;
            this.SourceControl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.SourceControl.MaxRows = 0;
            this.SourceControl.Name = "SourceControl";
            this.SourceControl.ReadOnly = false;
            this.SourceControl.RowFetchSize = -1;            
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.headerLabel1, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.dataflowOptionsUltraGrid, 0, 1);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";            
            // 
            // headerLabel1
            // 
            resources.ApplyResources(this.headerLabel1, "headerLabel1");            
            this.headerLabel1.Name = "headerLabel1";            
            //
            //dataflowOptionsUltraGrid
            //
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.dataflowOptionsUltraGrid.DisplayLayout.Appearance = appearance1;
            this.dataflowOptionsUltraGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            Infragistics.Win.UltraWinGrid.UltraGridColumn ugNameLayout = nameColumnLayout;
            ugNameLayout.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ugNameLayout.Header.VisiblePosition = 0;
            ugNameLayout.Width = 150;
            Infragistics.Win.UltraWinGrid.UltraGridColumn ugValueLayout = valueColumnLayout;
            ugValueLayout.Header.VisiblePosition = 1;
            ultraGridBand1.Columns.AddRange(new object[] {
            nameColumnLayout,
            valueColumnLayout});
            this.dataflowOptionsUltraGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.dataflowOptionsUltraGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.dataflowOptionsUltraGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance51.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance51.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance51.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance51.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance51.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance51, "appearance2");
            appearance51.ForceApplyResources = "FontData|";
            this.dataflowOptionsUltraGrid.DisplayLayout.GroupByBox.Appearance = appearance51;
            appearance52.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance52.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance52, "appearance3");
            appearance52.ForceApplyResources = "FontData|";
            this.dataflowOptionsUltraGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance52;
            this.dataflowOptionsUltraGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance53.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance53.BackColor2 = System.Drawing.SystemColors.Control;
            appearance53.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance53.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance53.FontData, "appearance4.FontData");
            resources.ApplyResources(appearance53, "appearance4");
            appearance53.ForceApplyResources = "FontData|";
            this.dataflowOptionsUltraGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance53;
            this.dataflowOptionsUltraGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.dataflowOptionsUltraGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance54.BackColor = System.Drawing.SystemColors.Window;
            appearance54.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(appearance54.FontData, "appearance5.FontData");
            resources.ApplyResources(appearance54, "appearance5");
            appearance54.ForceApplyResources = "FontData|";
            this.dataflowOptionsUltraGrid.DisplayLayout.Override.ActiveCellAppearance = appearance54;
            appearance55.BackColor = System.Drawing.SystemColors.Highlight;
            appearance55.ForeColor = System.Drawing.SystemColors.HighlightText;
            resources.ApplyResources(appearance55.FontData, "appearance6.FontData");
            resources.ApplyResources(appearance55, "appearance6");
            appearance55.ForceApplyResources = "FontData|";
            this.dataflowOptionsUltraGrid.DisplayLayout.Override.ActiveRowAppearance = appearance55;
            this.dataflowOptionsUltraGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.dataflowOptionsUltraGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.dataflowOptionsUltraGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.dataflowOptionsUltraGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.dataflowOptionsUltraGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance56.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance56.FontData, "appearance7.FontData");
            resources.ApplyResources(appearance56, "appearance7");
            appearance56.ForceApplyResources = "FontData|";
            this.dataflowOptionsUltraGrid.DisplayLayout.Override.CardAreaAppearance = appearance56;
            appearance57.BorderColor = System.Drawing.Color.Silver;
            appearance57.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            resources.ApplyResources(appearance57.FontData, "appearance8.FontData");
            resources.ApplyResources(appearance57, "appearance8");
            appearance57.ForceApplyResources = "FontData|";
            this.dataflowOptionsUltraGrid.DisplayLayout.Override.CellAppearance = appearance57;
            this.dataflowOptionsUltraGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.dataflowOptionsUltraGrid.DisplayLayout.Override.CellPadding = 0;
            appearance58.BackColor = System.Drawing.SystemColors.Control;
            appearance58.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance58.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance58.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance58.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance58.FontData, "appearance9.FontData");
            resources.ApplyResources(appearance58, "appearance9");
            appearance58.ForceApplyResources = "FontData|";
            this.dataflowOptionsUltraGrid.DisplayLayout.Override.GroupByRowAppearance = appearance58;
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            resources.ApplyResources(appearance10, "appearance10");
            resources.ApplyResources(appearance10.FontData, "appearance10.FontData");
            appearance10.ForceApplyResources = "FontData|";
            this.dataflowOptionsUltraGrid.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.dataflowOptionsUltraGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.dataflowOptionsUltraGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            appearance20.BackColor = System.Drawing.SystemColors.Window;
            appearance20.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance20.FontData, "appearance11.FontData");
            resources.ApplyResources(appearance20, "appearance11");
            appearance20.ForceApplyResources = "FontData|";
            this.dataflowOptionsUltraGrid.DisplayLayout.Override.RowAppearance = appearance20;
            this.dataflowOptionsUltraGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            appearance39.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(appearance39.FontData, "appearance12.FontData");
            resources.ApplyResources(appearance39, "appearance12");
            appearance39.ForceApplyResources = "FontData|";
            this.dataflowOptionsUltraGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance39;
            this.dataflowOptionsUltraGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.dataflowOptionsUltraGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.dataflowOptionsUltraGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            resources.ApplyResources(this.dataflowOptionsUltraGrid, "dataflowOptionsUltraGrid");
            this.dataflowOptionsUltraGrid.Name = "dataflowOptionsUltraGrid";
            this.dataflowOptionsUltraGrid.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.dataflowOptionsUltraGrid.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.dataflowOptionsUltraGrid.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.dataflowOptionsUltraGrid_AfterCellUpdate);
            this.dataflowOptionsUltraGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.dataflowOptionsUltraGrid_InitializeLayout);
            // 
            // tabControl1
            //        
            this.tabControl1.AllowTabClosing = false;
            this.tabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabControl1.Controls.Add(this.ultraTabPageControl1);
            this.tabControl1.Controls.Add(this.ultraTabPageControl2);
            this.tabControl1.Controls.Add(this.ultraTabPageControl3);            
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            ultraTab1.Key = "General";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            ultraTab2.Key = "Sort";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            resources.ApplyResources(ultraTab2, "ultraTab2");
            ultraTab2.ForceApplyResources = "";
            ultraTab3.Key = "Runtime";
            ultraTab3.TabPage = this.ultraTabPageControl3;
            resources.ApplyResources(ultraTab3, "ultraTab3");
            ultraTab3.ForceApplyResources = "";
            this.tabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3});
            this.tabControl1.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.tabControl1.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;           
            //
            //ultraTabSharedControlsPage1 
            //
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            //
            //ultraDataSource1
            //
            ultraDataColumn1.ReadOnly = Infragistics.Win.DefaultableBoolean.True;            
            this.ultraDataSource1.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn2});
            //==============================
            //stageOptionsErrorProvider
            //==============================
            this.stageOptionsErrorProvider.ContainerControl = this;
            resources.ApplyResources(this.stageOptionsErrorProvider, "stageOptionsErrorProvider");
            this.InternalKeyUsedErrorProvider.ContainerControl = this;
            // 
            // DatabaseSettingsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tabControl1);
            resources.ApplyResources(this, "$this");
            this.Name = "DatabaseSettingsControl";
            this.ultraTabPageControl1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.previwerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Previewer)).EndInit();
            this.BottomConnectionPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.FieldGrid)).EndInit();
            this.TopConnectionPanel.ResumeLayout(false);
            this.TopConnectionPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ConnectionCombo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TableBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WhereBox)).EndInit();            
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SortControl)).EndInit();
            this.ultraTabPageControl3.ResumeLayout(false);
            this.RuntimePanel.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SinkControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SourceControl)).EndInit();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataflowOptionsUltraGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stageOptionsErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InternalKeyUsedErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
