/*
 * Shows flow validation errors in a read-only grid and turns the user's picks into events on
 * EventMediator, so other views can show or select the channel or node at fault. Setting Results
 * empties the data source. Null or successful results show a status label in place of the grid;
 * otherwise one row is added per ValidationError, with the error kept in the row's Tag. The grid
 * handlers read that Tag back and branch on ErrorType: Flow errors raise channel events keyed by
 * the error's Label, and other errors raise node events keyed by the Item cell text. EventMediator
 * is called without a null check, so it must be set before the user selects or double-clicks a
 * row.
 */
namespace Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Validation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Windows.Forms;
    using Controls;
    using Editing.Events;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinDataSource;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinScrollBar;
    using SAL.DataTypes;
    using Utilities;
    using Events = ApplicationShell.Events.Framework;
    using Resources = Elvizo.IXNEDEX.Common.Applications.Editing.Properties.Resources;

    /// <summary>
    /// Displays a user control that draws DataFlow validation results. 
    /// </summary>
    /// <date>30-September-2011</date>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Dispose() is implemented by the designer.")]
    public class ValidationResultsViewer : Controls.UserControl
    {
        /// <summary>
        /// Icon for the copy.
        /// </summary>
        private const string copyIcon = "copy.png";

        /// <summary>
        /// Icon for the edit.
        /// </summary>
        private const string optionIcon = "edit.png";

        /// <summary>
        /// Icon for a validation error.
        /// </summary>
        private const string validationIcon = "validationError.png";

        /// <summary>
        /// The validation results currently displayed.
        /// </summary>
        private FlowValidationResults results;

        /// <summary>
        /// Label that shows the description.
        /// </summary>
        private Controls.Label descriptionLabel;

        /// <summary>
        /// Data source holding the validation messages.
        /// </summary>
        private UltraDataSource messageData;

        /// <summary>
        /// Context menu of the grid.
        /// </summary>
        private ContextMenuStrip contextMenuStrip1;

        /// <summary>
        /// The options menu item.
        /// </summary>
        private ToolStripMenuItem optionsMenuItem;

        /// <summary>
        /// The copy menu item.
        /// </summary>
        private ToolStripMenuItem copyMenuItem;

        /// <summary>
        /// Label that shows the validation status.
        /// </summary>
        private System.Windows.Forms.Label validationStatus;

        /// <summary>
        /// Grid that shows the validation messages.
        /// </summary>
        private Controls.Grid validationGrid;

        /// <summary>
        /// The layout panel.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// The designer components.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Gets or sets the Event Mediator.
        /// </summary>
        /// 
        /// <value>
        /// The event mediator.
        /// </value>
        /// 
        /// <date>06-April-2009</date>
        public Events.IEventMediator EventMediator { get; set; }

        /// <summary>
        /// Gets or sets the Results.
        /// </summary>
        /// <value>The Results.</value>
        public FlowValidationResults Results
        {
            get
            {
                // Returns the last value given to the setter, which may be null; it is not rebuilt
                // from the grid.
                return results;
            }

            set
            {
                // The setter does more than store the value: it rebuilds every row and toggles
                // which child controls are visible.
                this.SetValidationResults(value);
            }
        }

        /// <summary>
        /// Gets or sets the custom message to display.
        /// </summary>
        /// 
        /// <value>
        /// the message to display.
        /// </value>
        /// 
        /// <date>16-September-2009</date>
        public string UserMessage
        {
            get
            {
                return descriptionLabel.Text;
            }

            set
            {
                // SetValidationResults overwrites this text whenever the results contain errors,
                // so a custom message must be set after Results.
                descriptionLabel.Text = value;
            }
        }

        /// <summary>
        /// Clears the validation message.
        /// </summary>
        /// 
        /// <date>17-November-2009</date>
        public void ClearValidationMessage()
        {
            // Only the data rows are removed; results, labels and panel visibility stay as they
            // are.
            messageData.Rows.Clear();
        }

        /// <summary>
        /// Sets the row to active.
        /// </summary>
        /// 
        /// <param name="path">The Path.</param>
        /// 
        /// <date>01-December-2009</date>
        public void SetActiveRow(string path)
        {
            foreach (UltraGridRow row in validationGrid.Rows)
            {
                // Cells[1] is the Item column, which holds the flow-prefixed path built in
                // SetValidationResults. The match is exact and case-sensitive, and a null path
                // throws.
                var key = row.Cells[1].Value.ToString();
                if (path.Equals(key))
                {
                    // Clearing first keeps the selection to this single row, which matches the
                    // grid's single-row select type.
                    var selectedRows = validationGrid.Selected.Rows;
                    selectedRows.Clear();
                    selectedRows.Add(row);
                    validationGrid.ActiveRow = row;
                    // If no row matches, the earlier selection and active row are left unchanged.
                    return;
                }
            }
        }

        /// <summary>
        /// Handles Validation Results Changed event.
        /// </summary>
        /// 
        /// <param name="value">The Flow Validation Results.</param>
        /// 
        /// <date>01-June-2011</date>
        private void SetValidationResults(FlowValidationResults value)
        {
            // Clearing comes first so rows from an earlier result set never remain, even on the
            // early-return path below.
            ClearValidationMessage();
            results = value;

            if (results == null || results.Success)
            {
                tableLayoutPanel1.Visible = false;
                validationStatus.Visible = true;
                // Docking to Fill lets the label take the space left by the hidden grid panel.
                validationStatus.Dock = DockStyle.Fill;
                // Null means validation has not run: no text. A run with no errors shows the
                // completion text, with no paths or nodes to list.
                validationStatus.Text = results == null ? string.Empty : string.Format(Resources.NoValidationResultInfo, string.Empty, string.Empty, string.Empty);
                return;
            }

            validationStatus.Visible = false;
            tableLayoutPanel1.Visible = true;
            // Disabled for every new error set until OnGridAfterSelectChange sees a selected row.
            optionsMenuItem.Enabled = false;
            descriptionLabel.Text = Resources.ValidationResultViewerInfo;
            foreach (ValidationError message in results.ValidationErrors)
            {
                var item = message.Label;
                // Flow errors list the Channel resource text in place of their own label, which is
                // still kept in the Tag for the channel events.
                if (message.ErrorType == validationErrorType.Flow)
                {
                    item = Resources.Channel;
                }

                // A Flow of "/" is the root and adds no prefix. Otherwise the first character is
                // cut and the rest is prefixed: Flow "/Main/Sub" with label "X" gives
                // "Main/Sub/X".
                if (!message.Flow.Equals("/"))
                {
                    item = string.Format("{0}/{1}", message.Flow.Substring(1), item);
                }

                // Values go in column order Level, Item, Message; Level stays empty because
                // OnGridInitializeRow draws the icon there.
                var row = messageData.Rows.Add(new object[] { string.Empty, item, message.Error });
                // Every grid handler reads the error back from this Tag, so it must be set on each
                // row.
                row.Tag = message;
            }
        }

        /// <summary>
        /// Initializes an instance of the ValidationResultsViewer class.
        /// </summary>
        /// 
        /// <date>11-August-2010</date>
        public ValidationResultsViewer()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which creates the columns this renames.
            InitializeColumns();
            InitializeButtonImage();
        }
        
        /// <summary>
        /// Initializes Columns.
        /// </summary>
        /// 
        /// <date>04-November-2011</date>
        private void InitializeColumns()
        {
            // Keys are renamed by position to resource text; OnGridInitializeRow finds the icon
            // column by the Level key, so the two must stay in step.
            messageData.Band.Columns[0].Key = Resources.Level;
            messageData.Band.Columns[1].Key = Resources.Item;
            messageData.Band.Columns[2].Key = Resources.Message;
        }
        
        /// <summary>
        /// Initializes Button Images.
        /// </summary>
        /// 
        /// <date>04-November-2011</date>
        private void InitializeButtonImage()
        {
            optionsMenuItem.Image = ImageManager.GetImage(optionIcon);
            copyMenuItem.Image = ImageManager.GetImage(copyIcon);
        }

        /// <summary>
        /// Handles the InitializeLayout event.
        /// </summary>
        /// <param name="sender"> Sent by.</param>
        /// <param name="e">Initialize Layout event arguments.</param>
        /// 
        /// <date>04-November-2011</date>
        private void OnGridInitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            UltraGridBand band = e.Layout.Bands[0];
            // Sorts ascending by Item, so the on-screen order can differ from the order of
            // results.ValidationErrors.
            band.SortedColumns.Add(band.Columns[1], false);
            // A blank caption leaves the narrow icon column without header text.
            band.Columns[0].Header.Caption = " ";
            // These widths replace the 14, 426 and 408 set in the designer.
            band.Columns[0].Width = 30;
            band.Columns[1].Width = 300;
            band.Columns[2].Width = 300;
        }
        
        /// <summary>
        /// Handles the InitializeRow event.
        /// </summary>
        /// <param name="sender"> Sent by.</param>
        /// <param name="e">Initialize Row event arguments.</param>
        /// 
        /// <date>04-November-2011</date>
        private void OnGridInitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Every row gets the same error icon, as only error rows are ever added.
            var img = ImageManager.GetImage(validationIcon);
            foreach (UltraGridCell cell in e.Row.Cells)
            {
                if (cell.Column.Key.Equals(Resources.Level))
                {
                    cell.Appearance.Image = img;
                }
            }
        }

        /// <summary>
        /// Handles the DoubleClickRow event.
        /// </summary>
        /// <param name="sender"> Sent by.</param>
        /// <param name="e">Double Click Row event arguments.</param>
        /// 
        /// <date>04-November-2011</date>
        private void OnGridDoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // ListObject is the data source row that carries the ValidationError in its Tag.
            var row = e.Row.ListObject as UltraDataRow;
            if (row != null)
            {
                var message = row.Tag as ValidationError;
                // Rows without a ValidationError in their Tag are ignored.
                if (message == null)
                {
                    return;
                }

                string name;
                if (message.ErrorType == validationErrorType.Flow)
                {
                    name = message.Label;
                    // A channel is opened by the error's own label, not by the Item text shown in
                    // the grid.
                    EventMediator.FireEvent(new ShowSelectChannelViewEvent(name));
                }
                else
                {
                    // A node is opened by the full Item text, such as "Main/Sub/X".
                    string path = e.Row.Cells[1].Value.ToString();
                    EventMediator.FireEvent(new ShowSelectNodeViewEvent(path));
                }
            }
        }

        /// <summary>
        /// Gets the Item Name.
        /// </summary>
        /// <param name="path">The param path.</param> 
        /// <date>14-November-2011</date>
        private string GetItemName(string path)
        {
            // Takes the text after the last "/": "Main/Sub/X" gives "X". With no "/" the index is
            // -1 and the whole string is returned.
            var index = path.LastIndexOf("/", StringComparison.Ordinal);
            return path.Substring(index + 1);
        }

        /// <summary>
        /// Handles the AfterSelectChange event.
        /// </summary>
        /// <param name="sender"> Sent by.</param>
        /// <param name="e">After Select Change event arguments.</param>
        /// 
        /// <date>04-November-2011</date>
        private void OnGridAfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            // Only row selection is handled; changes to any other selection type leave the options
            // item as it was.
            if (typeof(UltraGridRow) == e.Type)
            {
                if (validationGrid.Selected.Rows.Count > 0)
                {
                    // The grid allows single-row selection only, so the first selected row is the
                    // only one.
                    var row = validationGrid.Selected.Rows[0];
                    var uiRow = row.ListObject as UltraDataRow;
                    if (uiRow != null)
                    {
                        var message = uiRow.Tag as ValidationError;
                        if (message == null)
                        {
                            return;
                        }

                        if (message.ErrorType == validationErrorType.Flow)
                        {
                            var name = message.Label;
                            // Besides the label, the raw Flow with its leading "/" is passed, so
                            // the receiver can find the channel in nested flows.
                            EventMediator.FireEvent(new SelectChannelEvent(name, message.Flow));
                        }
                        else
                        {
                            string path = row.Cells[1].Value.ToString();
                            // Selection passes the full Item path, the same key the double-click
                            // uses.
                            EventMediator.FireEvent(new SelectNodeEvent(path));
                        }
                    }

                    // A row whose Tag is not a ValidationError returns before this line, leaving
                    // the item in its earlier state.
                    optionsMenuItem.Enabled = true;
                }
                else
                {
                    // With nothing selected, Options has no row to act on.
                    optionsMenuItem.Enabled = false;
                }
            }
        }
        
        /// <summary>
        /// Handles the click event of the Options menu item.
        /// </summary>
        /// <param name="sender"> Sent by.</param>
        /// <param name="e">Event arguments.</param>
        /// 
        /// <date>04-November-2011</date>
        private void OnOptionsMenuItemClick(object sender, EventArgs e)
        {
            if (validationGrid.Selected.Rows.Count > 0)
            {
                // Reads Cells[1], the Item column, of the one selected row.
                string path = validationGrid.Selected.Rows[0].Cells[1].Value.ToString();
                // This passes only the name after the last "/", unlike the double-click, which
                // passes the whole path; a channel row shows its channel, as the double-click does.
                var name = GetItemName(path); 
                var message = ((UltraDataRow)validationGrid.Selected.Rows[0].ListObject).Tag as ValidationError;
                // Channel rows are checked before the node event so they do not fall through to
                // the name-only node lookup.
                if (message != null && message.ErrorType == validationErrorType.Flow)
                {
                    EventMediator.FireEvent(new ShowSelectChannelViewEvent(message.Label));
                    return;
                }
                EventMediator.FireEvent(new ShowSelectNodeViewEvent(name));
            }
        }

        /// <summary>
        /// Handles the click event of the Copy menu item.
        /// </summary>
        /// <param name="sender"> Sent by.</param>
        /// <param name="e">Event arguments.</param>
        /// 
        /// <date>04-November-2011</date>
        private void OnCopyMenuItemClick(object sender, EventArgs e)
        {
            // Copying works because the designer sets AllowMultiCellOperations to Copy.
            validationGrid.PerformAction(UltraGridAction.Copy);
        }

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing">True to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the context menu and the data source, which were created with it as
            // their container.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the designer components.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ValidationResultsViewer));
            UltraDataColumn ultraDataColumn1 = new UltraDataColumn("Level");
            UltraDataColumn ultraDataColumn2 = new UltraDataColumn("Item");
            UltraDataColumn ultraDataColumn3 = new UltraDataColumn("Message");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            UltraGridBand ultraGridBand1 = new UltraGridBand("Band 0", -1);
            UltraGridColumn ultraGridColumn1 = new UltraGridColumn("Level");
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            UltraGridColumn ultraGridColumn2 = new UltraGridColumn("Item");
            UltraGridColumn ultraGridColumn3 = new UltraGridColumn("Message");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            ScrollBarLook scrollBarLook1 = new ScrollBarLook();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.optionsMenuItem = new ToolStripMenuItem();
            this.copyMenuItem = new ToolStripMenuItem();
            this.messageData = new UltraDataSource(this.components);
            this.descriptionLabel = new Controls.Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.validationGrid = new Controls.Grid();
            this.validationStatus = new System.Windows.Forms.Label();
            this.contextMenuStrip1.SuspendLayout();
            ((ISupportInitialize)this.messageData).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)this.validationGrid).BeginInit();
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();

            // contextMenuStrip1
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] { this.optionsMenuItem, this.copyMenuItem });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");

            // optionsMenuItem
            resources.ApplyResources(this.optionsMenuItem, "optionsMenuItem");
            this.optionsMenuItem.Name = "optionsMenuItem";
            this.optionsMenuItem.Click += new EventHandler(this.OnOptionsMenuItemClick);

            // copyMenuItem
            this.copyMenuItem.Name = "copyMenuItem";
            resources.ApplyResources(this.copyMenuItem, "copyMenuItem");
            this.copyMenuItem.Click += new EventHandler(this.OnCopyMenuItemClick);

            // messageData
            ultraDataColumn1.ReadOnly = DefaultableBoolean.True;
            ultraDataColumn2.ReadOnly = DefaultableBoolean.True;
            ultraDataColumn3.ReadOnly = DefaultableBoolean.True;
            this.messageData.Band.Columns.AddRange(new object[] { ultraDataColumn1, ultraDataColumn2, ultraDataColumn3 });
            this.messageData.ReadOnly = true;

            // descriptionLabel
            resources.ApplyResources(this.descriptionLabel, "descriptionLabel");
            this.descriptionLabel.Name = "descriptionLabel";

            // tableLayoutPanel1
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.validationGrid, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.descriptionLabel, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";

            // validationGrid
            this.validationGrid.AllowDrop = true;
            this.validationGrid.ContextMenuStrip = this.contextMenuStrip1;
            this.validationGrid.Cursor = Cursors.Default;
            this.validationGrid.DataSource = this.messageData;
            appearance1.BackColor = SystemColors.Control;
            appearance1.BorderColor = SystemColors.ActiveBorder;
            appearance1.ForeColor = SystemColors.ControlText;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.validationGrid.DisplayLayout.AddNewBox.ButtonAppearance = appearance1;
            appearance2.BackColor = SystemColors.Window;
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            this.validationGrid.DisplayLayout.Appearance = appearance2;
            this.validationGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
            resources.ApplyResources(appearance12, "appearance12");
            appearance12.ForceApplyResources = string.Empty;
            ultraGridColumn1.CellAppearance = appearance12;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.LockedWidth = true;
            ultraGridColumn1.Width = 14;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Width = 426;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn3.Width = 408;
            ultraGridBand1.Columns.AddRange(new object[] { ultraGridColumn1, ultraGridColumn2, ultraGridColumn3 });
            this.validationGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            appearance3.BorderColor = SystemColors.ActiveBorder;
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            this.validationGrid.DisplayLayout.CaptionAppearance = appearance3;
            this.validationGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.validationGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance4.BorderColor = SystemColors.ActiveBorder;
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            resources.ApplyResources(appearance4, "appearance4");
            appearance4.ForceApplyResources = "FontData|";
            this.validationGrid.DisplayLayout.Override.AddRowCellAppearance = appearance4;
            this.validationGrid.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            this.validationGrid.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
            this.validationGrid.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.Copy;
            this.validationGrid.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
            appearance5.BackColor = SystemColors.Window;
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            resources.ApplyResources(appearance5, "appearance5");
            appearance5.ForceApplyResources = "FontData|";
            this.validationGrid.DisplayLayout.Override.CellAppearance = appearance5;
            appearance6.BackColor = SystemColors.Control;
            appearance6.BorderColor = SystemColors.ActiveBorder;
            appearance6.ForeColor = SystemColors.ControlText;
            resources.ApplyResources(appearance6.FontData, "appearance6.FontData");
            resources.ApplyResources(appearance6, "appearance6");
            appearance6.ForceApplyResources = "FontData|";
            this.validationGrid.DisplayLayout.Override.CellButtonAppearance = appearance6;
            this.validationGrid.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            this.validationGrid.DisplayLayout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            appearance7.BorderColor = SystemColors.ActiveBorder;
            resources.ApplyResources(appearance7.FontData, "appearance7.FontData");
            resources.ApplyResources(appearance7, "appearance7");
            appearance7.ForceApplyResources = "FontData|";
            this.validationGrid.DisplayLayout.Override.HeaderAppearance = appearance7;
            this.validationGrid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            appearance8.BorderColor = SystemColors.ActiveBorder;
            resources.ApplyResources(appearance8.FontData, "appearance8.FontData");
            resources.ApplyResources(appearance8, "appearance8");
            appearance8.ForceApplyResources = "FontData|";
            this.validationGrid.DisplayLayout.Override.RowSelectorAppearance = appearance8;
            this.validationGrid.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            this.validationGrid.DisplayLayout.Override.RowSizing = RowSizing.AutoFree;
            appearance9.BackColor = SystemColors.Highlight;
            appearance9.BorderColor = SystemColors.ActiveBorder;
            appearance9.ForeColor = SystemColors.HighlightText;
            resources.ApplyResources(appearance9.FontData, "appearance9.FontData");
            resources.ApplyResources(appearance9, "appearance9");
            appearance9.ForceApplyResources = "FontData|";
            this.validationGrid.DisplayLayout.Override.SelectedRowAppearance = appearance9;
            this.validationGrid.DisplayLayout.Override.SelectTypeCell = SelectType.None;
            this.validationGrid.DisplayLayout.Override.SelectTypeCol = SelectType.None;
            this.validationGrid.DisplayLayout.Override.SelectTypeRow = SelectType.Single;
            appearance10.BackColor = SystemColors.Window;
            resources.ApplyResources(appearance10.FontData, "appearance10.FontData");
            resources.ApplyResources(appearance10, "appearance10");
            appearance10.ForceApplyResources = "FontData|";
            this.validationGrid.DisplayLayout.Override.TemplateAddRowCellAppearance = appearance10;
            appearance11.BorderColor = SystemColors.ActiveBorder;
            resources.ApplyResources(appearance11.FontData, "appearance11.FontData");
            resources.ApplyResources(appearance11, "appearance11");
            appearance11.ForceApplyResources = "FontData|";
            scrollBarLook1.Appearance = appearance11;
            this.validationGrid.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.validationGrid.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
            this.validationGrid.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
            this.validationGrid.DisplayLayout.TabNavigation = TabNavigation.NextControl;
            this.validationGrid.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
            resources.ApplyResources(this.validationGrid, "validationGrid");
            this.validationGrid.Name = "validationGrid";
            this.validationGrid.UseFlatMode = DefaultableBoolean.False;
            this.validationGrid.UseOsThemes = DefaultableBoolean.True;
            this.validationGrid.InitializeLayout += new InitializeLayoutEventHandler(this.OnGridInitializeLayout);
            this.validationGrid.InitializeRow += new InitializeRowEventHandler(this.OnGridInitializeRow);
            this.validationGrid.AfterSelectChange += new AfterSelectChangeEventHandler(this.OnGridAfterSelectChange);
            this.validationGrid.DoubleClickRow += new DoubleClickRowEventHandler(this.OnGridDoubleClickRow);

            // validationStatus
            resources.ApplyResources(this.validationStatus, "validationStatus");
            this.validationStatus.Name = "validationStatus";

            // ValidationResultsViewer
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.validationStatus);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ValidationResultsViewer";
            this.contextMenuStrip1.ResumeLayout(false);
            ((ISupportInitialize)this.messageData).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)this.validationGrid).EndInit();
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }
    }
}
