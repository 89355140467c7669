/*
 * Defines the state and public surface of a settings control for a database source or sink stage.
 * Most properties pass straight through to child controls: the connection combo, the table box,
 * the SQL where editor, the sort control, the runtime sink and source controls and the previewer.
 * The constructor must run InitializeComponent first, then adds handlers the designer does not
 * set. A host binds data through these properties, sets loading during programmatic changes so
 * OnContentChanged stays silent, and calls Validate to gather every problem as messages.
 * FieldsColumn supplies the column keys the field grid code depends on.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using DataRow = System.Data.DataRow;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Shared;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;
using Elvizo.IXNEDEX.CM;
using MessageButtons = Elvizo.IXNEDEX.CM.MessageButtons;
using MessageIcon = Elvizo.IXNEDEX.CM.MessageIcon;
using Elvizo.IXNEDEX.Controls.Database.Properties;

namespace Elvizo.IXNEDEX.Controls.Database
{
    public partial class DatabaseSettingsControl : UserControl
    {
        protected TabControl tabControl1;
        protected UltraTabPageControl ultraTabPageControl1;
        protected UltraTabPageControl ultraTabPageControl2;        
        protected UltraTabPageControl ultraTabPageControl3;
        private Panel TopConnectionPanel;
        private System.Windows.Forms.Label label1;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.Label label3;
        protected System.Windows.Forms.Button ManageConnectionButton;
        protected System.Windows.Forms.Button RunWhereButton;
        private Panel BottomConnectionPanel;
        protected Grid FieldGrid;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        protected TextEditor TableBox;
        protected Combo ConnectionCombo;
        private Panel RuntimePanel;

        /// <summary>
        /// Matches the tab control's SelectedTabChanging signature, so the same args object reaches
        /// subscribers unchanged.
        /// </summary>
        public delegate void TabSelectionChangingHandler(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangingEventArgs e);

        public event System.EventHandler ManageConnectionButtonClick;
        /// <summary>
        /// Raised only through OnContentChanged, which drops it while loading is true.
        /// </summary>
        public event System.EventHandler ContentChanged;
        public event TabSelectionChangingHandler tabSelectionChangingHandler;

        /// <summary>
        /// No handler in this class sets this flag; it changes only through IsDirty.
        /// </summary>
        private bool dirty = false;
        protected Elvizo.ESDCommonUI.SortDialogControl SortControl;
        private Elvizo.ESDCommonUI.FilePreview Previewer;
        private Panel previwerPanel;
        protected String selectedConnectionName;        
        protected SQLTextEditor WhereBox;
        /// <summary>
        /// While true, OnContentChanged raises nothing and a connection change keeps the current
        /// preview.
        /// </summary>
        protected bool loading = false;
        /// <summary>
        /// Read by SetReadOnly and by the field grid's edit guard. It is set through ReadOnly so
        /// both see the same value.
        /// </summary>
        private bool readOnly = false;
        /// <summary>
        /// Starts at -1 and is only stored and returned through SelectedItemType; nothing in this
        /// class reads it.
        /// </summary>
        private int selectedItemType = -1;

        /// <summary>
        /// Null until SupportedTypes is assigned. While null, the field grid layout hides the type
        /// column.
        /// </summary>
        private StringCollection supportedTypes;
        private System.Windows.Forms.CheckBox noResultsCheckbox;
        protected System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        protected System.Windows.Forms.Button CreateTableButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private DatabaseSourceRuntimeUserControl SourceControl;
        private DatabaseSinkRuntimeControl SinkControl;


        public DatabaseSettingsControl()
        {
            // This call must come first, since every statement below uses controls that
            // InitializeComponent creates.
            InitializeComponent();

            Previewer.NoDataMessage = Properties.Resources.NoDataMessage;

            tabControl1.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Default;
            // Hides the sort grid's columns at indices 2 and 3. It also overrides the designer's
            // setting by turning advanced sort options off.
            SortControl.SetColumnVisible(2, false);
            SortControl.SetColumnVisible(3, false);
            SortControl.AllowAdvancedOptions = false;
            SortControl.ContentChanged += new EventHandler(SortControl_ContentChanged);

            FieldGrid.AddColumnHeaderCheckBoxes();            
            // These four grid handlers are attached in code rather than by the designer, and
            // Dispose detaches them again.
            FieldGrid.BeforeExitEditMode += new BeforeExitEditModeEventHandler(FieldGrid_BeforeExitEditMode);
            FieldGrid.InitializeRow += new InitializeRowEventHandler(FieldGrid_InitializeRow);
            FieldGrid.BeforeCellUpdate += new BeforeCellUpdateEventHandler(FieldGrid_BeforeCellUpdate);
            FieldGrid.AfterCellUpdate += new CellEventHandler(FieldGrid_AfterCellUpdate);

            SinkControl.ContentChanged += new EventHandler(SinkControl_ContentChanged);
            // The sink and source runtime controls both feed the same content-changed path, so
            // runtime edits are reported like General tab edits.
            SourceControl.ContentChanged += (sender, e) => OnContentChanged();

            tabControl1.SelectedTabChanging += new SelectedTabChangingEventHandler(TabControl_SelectedTabChanging);

            // Binds the options grid to the data source the designer created. The
            // StageOptionsDataSource setter rebinds it when the source is replaced.
            dataflowOptionsUltraGrid.DataSource = ultraDataSource1;
        }

        protected override void Dispose(bool disposing)
        {
            // Handlers are detached only on explicit disposal; finalization skips straight to the
            // base class.
            if (disposing)
            {
                SortControl.ContentChanged -= new EventHandler(SortControl_ContentChanged);
                FieldGrid.BeforeExitEditMode -= new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(FieldGrid_BeforeExitEditMode);
                SinkControl.ContentChanged -= new EventHandler(SinkControl_ContentChanged);
                FieldGrid.BeforeEnterEditMode -= new System.ComponentModel.CancelEventHandler(FieldGrid_BeforeEnterEditMode);
                FieldGrid.InitializeLayout -= new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(FieldGrid_InitializeLayout);
                FieldGrid.InitializeRow -= new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(FieldGrid_InitializeRow);
                FieldGrid.BeforeCellUpdate -= new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(FieldGrid_BeforeCellUpdate);
                FieldGrid.AfterCellUpdate -= new Infragistics.Win.UltraWinGrid.CellEventHandler(FieldGrid_AfterCellUpdate);                
                RunWhereButton.Click -= new EventHandler(RunWhereButton_Click);
                ManageConnectionButton.Click -= new EventHandler(ManageConnectionButton_Click);
                WhereBox.TextChanged -= new EventHandler(WhereBox_TextChanged);
                TableBox.EditorButtonClick -= new EditorButtonEventHandler(TableBox_EditorButtonClick);
                ConnectionCombo.ValueChanged -= new EventHandler(ConnectionCombo_ValueChanged);

                // Disposing the tab control also disposes the tab pages and every child control
                // hosted in them.
                tabControl1.Dispose();
            }
            base.Dispose(disposing);
        }        

        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
            set
            {
                // The field is stored before SetReadOnly runs because SetReadOnly reads it. The
                // field grid picks up the change at its next edit attempt.
                readOnly = value;
                SetReadOnly();
            }
        }

        public bool IsDirty
        {
            get { return dirty; }
            set { dirty = value; }
        }

        /// <summary>
        /// This property is write-only. Hiding the check box leaves its checked state, and so
        /// IncludeDataWithNoResults, unchanged.
        /// </summary>
        public bool SupportsNoResultsFlag
        {
            set
            {
                noResultsCheckbox.Visible = value;
            }
        }

		/// <summary>
		/// The protected field selectedConnectionName, which ConnectionCombo_ValueChanged keeps
		/// as the connection chosen in the combo.
		/// </summary>
		public string SelectedConnectionName
        {
            get { return selectedConnectionName; }
            set { selectedConnectionName = value; }
        }

        public int SelectedItemType
        {
            get { return selectedItemType; }
            set { selectedItemType = value; }
        }

        public object ConnectionComboDataSource
        {
            get
            {
                return ConnectionCombo.DataSource;
            }
            set
            {
                // NullText is set again on every rebind so the combo shows the resource prompt
                // while no connection is selected.
                ConnectionCombo.DataSource = value;
                ConnectionCombo.NullText = Properties.Resources.ConnectionComboValueMsg;
            }
        }

        public object ConnectionComboValue
        {
            get
            {
                return ConnectionCombo.Value;
            }
            set
            {
                // Assigning Value can raise ValueChanged, which clears the preview and raises
                // ContentChanged unless loading is set.
                ConnectionCombo.Value = value;
            }
        }

        public string SelectedItem
        {
            get
            {
                // The table box is read-only to typing. Its text comes from this setter or from a
                // browser or create-table result.
                return TableBox.Text;
            }
            set
            {
                TableBox.Text = value;
            }
        }

        public string WhereClause
        {
            get
            {
                // Reads and writes the SQL editor's text. Because the designer sets
                // WhereClauseOnly on that editor, this holds just the where clause rather than a
                // whole statement.
                return WhereBox.SqlText;
            }
            set
            {
                WhereBox.SqlText = value;
            }
        }

        public bool IncludeDataWithNoResults
        {
            get
            {
                return noResultsCheckbox.Checked;
            }
            set
            {
                noResultsCheckbox.Checked = value;
            }
        }

        public List<SortColumn> SortColumns
        {
            get
            {
                // The sort control's list is handed over directly rather than copied.
                return SortControl.DataSource;
            }
            set
            {
                SortControl.DataSource = value;
            }
        }

        public int OutputMode
        {
            get
            {
                return SinkControl.OutputMode;
            }
            set
            {
                SinkControl.OutputMode = value;
            }
        }

        public long BatchCommitThreshold
        {
            get
            {
                return SinkControl.BatchCommitThreshold;
            }
            set
            {
                SinkControl.BatchCommitThreshold = value;
            }
        }

        public int CommitBatchCount
        {
            get
            {
                return SinkControl.CommitBatchCount;
            }
            set
            {
                SinkControl.CommitBatchCount = value;
            }
        }

        public Boolean TruncateTable
        {
            get
            {
                return SinkControl.Truncate;
            }
            set
            {
                SinkControl.Truncate = value;
            }
        }

        public Boolean DropTable
        {
            get
            {
                return SinkControl.Drop;
            }
            set
            {
                SinkControl.Drop = value;
            }
        }

        public string[] SortControlValues
        {
            set
            {
                // This property is write-only and passes the values to the sort control's
                // ColumnValues.
                SortControl.ColumnValues = value;
            }
        }

        public int FirstRecord
        {
            get
            {
                return SourceControl.FirstRecord;
            }
            set
            {
                SourceControl.FirstRecord = value;
            }
        }

        public int MaxRows
        {
            get
            {
                return SourceControl.MaxRows;
            }
            set
            {
                SourceControl.MaxRows = value;
            }
        }

        public int RowFetchSize
        {
            get
            {
                return SourceControl.RowFetchSize;
            }
            set
            {
                SourceControl.RowFetchSize = value;
            }
        }

        public DataTable FieldTable
        {
            get
            {
                // The as cast returns null when the grid is bound to anything other than a
                // DataTable.
                return FieldGrid.DataSource as DataTable;
            }
            set
            {
                FieldGrid.DataSource = value;
            }
        }

        public JdbcDataSourceReaderConfiguration ViewerData
        {
            get
            {
                // Returns null when the previewer holds nothing or holds a different configuration
                // type.
                return Previewer.DataSource as JdbcDataSourceReaderConfiguration;
            }
            set
            {
                 Previewer.DataSource = value;
            }
        }

        public StringCollection SupportedTypes
        {
            set { this.supportedTypes = value; }
        }

        public UltraDataSource StageOptionsDataSource
        {
            get { return ultraDataSource1; }
            // Both the field and the grid binding are replaced, so later reads return the source
            // that is actually bound.
            set { ultraDataSource1 = value; dataflowOptionsUltraGrid.DataSource = value; }
        }
        
        public virtual void Initialize(IPlugInContext pluginContext)
        {
            // The context is stored before the previewer is initialized with that same plug-in
            // context.
            Context = pluginContext;
            Previewer.Initialize(pluginContext);
        }

        public IPlugInContext Context { get; set; }

        public virtual void LoadData()
        {
        }

        public bool IsGeneralTabActive()
        {
            // Tab 0 is the General tab; indices follow the order in which the designer added the
            // tabs.
            return IsTabActive(tabControl1.Tabs[0].TabPage);
        }

        public bool IsSortTabActive()
        {
            return IsTabActive(tabControl1.Tabs[1].TabPage);
        }

        public bool IsRuntimeTabActive()
        {
            return IsTabActive(tabControl1.Tabs[2].TabPage);
        }

        public virtual void LoadConnectionCombo()
        {
            // Applies the combo's current width once at load; ConnectionCombo_Resize keeps it in
            // step afterwards.
            ConnectionCombo.DisplayLayout.Override.DefaultColWidth = ConnectionCombo.Width;
        }

        public void SetSinkSourceControl(Boolean isSink)
        {
            // Sink mode shows only the sink settings, docked at the top. Source mode shows the
            // source settings filling the space, together with the stage options grid and its
            // header.
            if (isSink)
            {
                SourceControl.Visible = false;
                SinkControl.Visible = true;
                SinkControl.Dock = DockStyle.Top;
                dataflowOptionsUltraGrid.Visible = false;
                headerLabel1.Visible = false;
            }
            else
            {
                SinkControl.Visible = false;
                SourceControl.Visible = true;
                SourceControl.Dock = DockStyle.Fill;
                dataflowOptionsUltraGrid.Visible = true;
                headerLabel1.Visible = true;
            }
        }

        /// <summary>
        /// An event is raised only when there is a subscriber and loading is false. Calls made
        /// during loading are dropped, not queued, so setting WhereClause while loading raises
        /// nothing.
        /// </summary>
        public void OnContentChanged()
        {
            if (ContentChanged != null)
            {
                if (!loading)
                {                    
                    ContentChanged(this, EventArgs.Empty);
                }
            }
        }

        public virtual IValidationResult Validate()
        {
            List<string> validationResults = new List<string>();
            // Every failed check adds a message instead of returning early, so all problems are
            // reported together. For example, no connection and no included field give two
            // messages and an invalid result.
            if (ConnectionCombo.SelectedRow == null)
            {
                validationResults.Add(Properties.Resources.NoConnectionSelectedMsg);
            }

            // Only a null Value counts as no table selected.
            if (TableBox.Value == null)
            {
                validationResults.Add(Properties.Resources.NoTableSelectedMsg);
            }

            bool atLeastOneIncluded = false;

            foreach (DataRow row in FieldTable.Rows)
            {
                // The loop stops at the first row whose include cell converts to true. An empty
                // field table therefore adds the no-fields message.
                if (Convert.ToBoolean(row[DatabaseSettingsControl.FieldsColumn.INCLUDE]))
                {
                    atLeastOneIncluded = true;
                    break;
                }
            }

            if (!atLeastOneIncluded)
            {
                validationResults.Add(Properties.Resources.NoFieldsIncludedMsg);
            }

            // The sink control's three conflict flags are checked independently, and each one adds
            // its own message.
            if (SinkControl.UpdateTruncateError)
            {
                validationResults.Add(Properties.Resources.TruncateUpdateError);
            }

            if (SinkControl.TruncateDropError)
            {
                validationResults.Add(Properties.Resources.TruncateDropError);
            }

            if (SinkControl.UpdateDropError)
            {
                validationResults.Add(Properties.Resources.DropUpdateError);
            }

            // The result is valid exactly when no message was collected.
            return new ValidationResult(validationResults.ToArray(), validationResults.Count == 0);            
        }

        public void ResetViewer()
        {
            Previewer.ResetViewer();
        }        

        public void ShowInfoForStageOptions(string msg)
        {
            // Two error providers mark the same where box with icons at different corners, so a
            // stage-options note and an internal-keyword warning can show at once. Per
            // ErrorProvider, passing an empty string clears the icon.
            stageOptionsErrorProvider.SetIconAlignment(WhereBox, ErrorIconAlignment.BottomLeft);
            stageOptionsErrorProvider.SetError(WhereBox, msg);
        }

        public void ShowInternalKeywordUsed(string message)
        {
            InternalKeyUsedErrorProvider.SetIconAlignment(WhereBox, ErrorIconAlignment.TopLeft);
            InternalKeyUsedErrorProvider.SetError(WhereBox, message);
        }

        /// <summary>
        /// The first four keys are read from localized resources when the type is initialized. The
        /// last three are fixed names for the hidden columns.
        /// </summary>
        public struct FieldsColumn
        {
            public static string INCLUDE = Properties.Resources.IncludeColumn;
            public static string STAGE_FIELDS = Properties.Resources.StageFieldColumn;
            public static string DATABASE_FIELDS = Properties.Resources.DatabaseFieldColumn;
            public static string TYPE = Properties.Resources.TypeColumn;
            public const string PRIMARY_KEY = "primaryKey";
            public const string SUPPORTED = "supported";
            public const string WIDTH = "width";
        }        

        private bool IsTabActive(UltraTabPageControl tab)
        {
            // The active tab's page is compared by reference with the given page.
            return ((tabControl1 != null) && (this.tabControl1.ActiveTab.TabPage == tab));
        }

        private Boolean ActiveCellValueExistsInOtherCells()
        {
            // The active cell's text is compared with the same column's value in every other
            // top-level row, using ordinal, case-sensitive equality. For example, with rows ID and
            // Name, editing the second row to ID returns true, while editing it to id returns
            // false.
            Boolean existsInOtherCells = false;
            string activeCellValue = FieldGrid.ActiveCell.Text;

            int activeRow = FieldGrid.ActiveRow.Index;
            int numRows = FieldGrid.Rows.Count;            
            for (int rowIndex = 0; rowIndex < numRows; rowIndex++)
            {
                if (rowIndex != activeRow)
                {
                    UltraGridRow row = FieldGrid.Rows[rowIndex];
                    if (row != null)
                    {
                        // A cell whose value is not a string becomes null here and never matches
                        // the edited text.
                        String cellValue = row.Cells[FieldGrid.ActiveCell.Column.Index].Value as String;
                        if (activeCellValue == cellValue)
                        {
                            existsInOtherCells = true;
                            break;
                        }
                    }
                }
            }
            return existsInOtherCells;
        }

        private void ShowError(String message, String title)
        {
            // Shows a modal error box with a single OK button; the edit is reverted only after the
            // user closes it.
            Elvizo.IXNEDEX.CM.MessageBox.Show(message, title, MessageButtons.OK, MessageIcon.Error);
        }
    }
}
