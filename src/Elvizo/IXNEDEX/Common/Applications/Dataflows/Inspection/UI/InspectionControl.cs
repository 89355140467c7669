/*
 * Hosts two inspection grids in a split container and keeps them in step, so that a sort, scroll,
 * column move or row selection in one grid is mirrored in the other. A toolbar lets the user
 * refresh, clear saved layouts, choose the split orientation and choose the grid view orientation.
 * Callers bind data through the grid data source properties, pick a layout with ShowEmptyGrid,
 * ShowOneGrid or ShowTwoGrids, and wrap data loading in BeginUpdate and EndUpdate. EndUpdate
 * reapplies the saved toolbar settings, and each orientation change, sort or column move writes
 * both grid layouts back to the model. Most paths read the model, so it must be set before the
 * grids are used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Events;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Properties;
using Settings = Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Properties.Settings;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.Utilities;
using log4net;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Shared;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.UI
{
    /// <summary>
    /// User control that pairs two InspectionGridControl instances. The first grid is treated as
    /// upstream and the second as downstream: field differences are highlighted only in the second
    /// grid.
    /// </summary>
    [HelpTopic("Use_Data_Inspection.html")]
    public class InspectionControl : UserControl
    {
        /// <summary>
        /// Logger for this type. It is used only to report a layout that fails to load.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        #region Constants

        /// <summary>
        /// Image resource names passed to ImageManager.GetImage when the toolbar buttons are set
        /// up.
        /// </summary>
        private const string refreshIcon = "table_view_play_16.png";
        private const string splitVerticalIcon = "window_split_hor.png";
        private const string splitHorizontalIcon = "window_split_ver.png";
        private const string viewVerticalIcon = "table_selection_column.png";
        private const string viewHorizontalIcon = "table_selection_row.png";
        private const string clearLaypoutsIcon = "environment_delete.png";
        private const string groupIcon = "windows.png";

        #endregion // Constants

        /// <summary>
        /// Used to fire RunInspectCurrentJobEvent from the refresh and clear layouts buttons. It
        /// must be set before either button is clicked.
        /// </summary>
        IEventMediator eventMediator;

        /// <summary>
        /// Both grids are created in AddInspectionGridControl rather than by the designer. Grid 1
        /// lives in Panel1 and grid 2 in Panel2 of splitContainer1.
        /// </summary>
        InspectionGridControl inspectionGridControl1;
        InspectionGridControl inspectionGridControl2;
        /// <summary>
        /// Shared state that holds saved layouts, preserved columns, sort columns and the number of
        /// inspection points. Most handlers dereference it without a null check.
        /// </summary>
        InspectionModel model;

        /// <summary>
        /// Designer component container. It is disposed in Dispose when non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStripButton refreshButton;
        private System.Windows.Forms.ToolStripButton splitVerticalButton;
        private System.Windows.Forms.ToolStripButton splitHorizontalButton;
        private System.Windows.Forms.ToolStripButton viewHorizontalButton;
        private System.Windows.Forms.ToolStripButton viewVerticalButton;
        private System.Windows.Forms.Label infoLabel;
        private System.Windows.Forms.ToolStripButton clearLayoutsButton;

        public IEventMediator EventMediator
        {
            get { return this.eventMediator; }
            set { this.eventMediator = value; }
        }

        public string GridOneTitle
        {
            get
            {
                return inspectionGridControl1.GridTitle;
            }
            set
            {
                inspectionGridControl1.GridTitle = value;
            }
        }

        public string GridTwoTitle
        {
            get
            {
                return inspectionGridControl2.GridTitle;
            }
            set
            {
                inspectionGridControl2.GridTitle = value;
            }
        }

        /// <summary>
        /// Rebinding is followed by hiding grid 1's correlation and auto-sort columns, so those
        /// columns stay hidden for every new source.
        /// </summary>
        public object GridOneDataSource
        {
            set
            {
                inspectionGridControl1.GridDataSource = value;
                HideInternalColumns(true, false);
            }
        }

        /// <summary>
        /// Same as GridOneDataSource, but it binds grid 2 and hides only grid 2's internal columns.
        /// </summary>
        public object GridTwoDataSource
        {
            set
            {
                inspectionGridControl2.GridDataSource = value;
                HideInternalColumns(false, true);
            }
        }

        public SortedColumnsCollection GridOneSortedColumns
        {
            get
            {
                return inspectionGridControl1.SortedColumns;
            }
        }

        public SortedColumnsCollection GridTwoSortedColumns
        {
            get
            {
                return inspectionGridControl2.SortedColumns;
            }
        }

        /// <summary>
        /// The getter reads grid 1 only. The setter writes the same key to both grids so they
        /// always agree on which column correlates their rows.
        /// </summary>
        public string Correlationkey
        {
            get { return inspectionGridControl1.Correlationkey; }
            set
            {
                inspectionGridControl1.Correlationkey = value;
                inspectionGridControl2.Correlationkey = value;
            }
        }

        /// <summary>
        /// Set on both grids together, like Correlationkey. HasSorting treats this column as the
        /// internal sort column rather than as a user sort.
        /// </summary>
        public string SortColumnkey
        {
            get { return inspectionGridControl1.SortColumnKey; }
            set
            {
                inspectionGridControl1.SortColumnKey = value;
                inspectionGridControl2.SortColumnKey = value;
            }
        }

        public InspectionModel Model
        {
            get { return model; }
            set { model = value; }
        }

        #region Constructor

        /// <summary>
        /// Order matters here. InitializeComponent creates splitContainer1, which
        /// AddInspectionGridControl fills with the grids, and the grids must exist before
        /// InitializeEventSubscriptions attaches handlers to them.
        /// </summary>
        public InspectionControl()
        {
            InitializeComponent();

            InitializeButtonImage();

            AddInspectionGridControl();

            InitializeEventSubscriptions();
        }

        #endregion // Constructor

        #region Public Methods

        /// <summary>
        /// Convenience overload that leaves the refresh button enabled.
        /// </summary>
        public void ShowEmptyGrid(string infoMsg)
        {
            ShowEmptyGrid(infoMsg, true);
        }

        /// <summary>
        /// Hides both grids and fills the area with infoMsg. The view and split buttons are
        /// disabled because they have nothing to act on. Only the refresh button follows
        /// canRefresh.
        /// </summary>
        public void ShowEmptyGrid(string infoMsg, bool canRefresh)
        {
            this.splitContainer1.Visible = false;

            this.infoLabel.Visible = true;
            this.infoLabel.Dock = DockStyle.Fill;
            this.infoLabel.Text = infoMsg;

            this.SetGridButtonEnable(false);
            this.SetSplitButtonEnable(false);
            this.SetRefreshButtonEnable(canRefresh);
        }

        /// <summary>
        /// Shows only grid 1 when firstGrid is true and only grid 2 otherwise, by collapsing the
        /// other panel. The split buttons are disabled because there is no split to orient.
        /// </summary>
        public void ShowOneGrid(bool firstGrid)
        {
            this.SetGridButtonEnable(true);
            this.SetSplitButtonEnable(false);
            this.SetRefreshButtonEnable(true);

            this.infoLabel.Visible = false;
            if (!this.splitContainer1.Visible)
                this.splitContainer1.Visible = true;

            if (firstGrid)
            {
                this.splitContainer1.Panel2Collapsed = true;
            }
            else
            {
                this.splitContainer1.Panel1Collapsed = true;
            }
        }

        /// <summary>
        /// Un-collapses whichever panel is collapsed, so both grids are visible, and enables every
        /// toolbar button.
        /// </summary>
        public void ShowTwoGrids()
        {
            this.SetGridButtonEnable(true);
            this.SetSplitButtonEnable(true);
            this.SetRefreshButtonEnable(true);

            this.infoLabel.Visible = false;
            if (!this.splitContainer1.Visible)
                this.splitContainer1.Visible = true;

            if (this.splitContainer1.Panel1Collapsed)
            {
                this.splitContainer1.Panel1Collapsed = false;
            }

            if (this.splitContainer1.Panel2Collapsed)
            {
                this.splitContainer1.Panel2Collapsed = false;
            }
        }

        /// <summary>
        /// Grid 1 is always recoloured. Grid 2 is recoloured only when a model exists and reports
        /// exactly two inspection points.
        /// </summary>
        public void SetGridDataForegroundColor(bool isGridDataStale)
        {
            inspectionGridControl1.SetGridDataForegroundColor(isGridDataStale, false);
            if (model != null && model.NumInspectionPoints == 2)
            {
                inspectionGridControl2.SetGridDataForegroundColor(isGridDataStale, true);
            }
        }

        /// <summary>
        /// Captures the current column order and the sort column of each grid into the model, so
        /// they can be reapplied after the grids are rebuilt.
        /// </summary>
        public void PreserveColumnSettings(bool oneView)
        {
            model.PreservedColumns = this.GetColumnList(oneView);
            model.Grid1SortColumn = this.GetGridOneSortColumn();
            model.Grid2SortColumn = this.GetGridTwoSortColumn();
        }

        /// <summary>
        /// If nothing has been preserved yet, the current grid columns are captured first. The same
        /// preserved list is then applied to grid 1 only when oneView is true, or to both grids
        /// otherwise.
        /// </summary>
        public void UpdateColumnSettings(bool oneView)
        {
            if (this.model.PreservedColumns==null || this.model.PreservedColumns.Count == 0)
            {
                PreserveColumnSettings(oneView);
            }

            if (oneView)
            {                
                this.inspectionGridControl1.UpdateColumnSettings(this.model.PreservedColumns);
            }
            else
            {
                this.inspectionGridControl1.UpdateColumnSettings(this.model.PreservedColumns);
                this.inspectionGridControl2.UpdateColumnSettings(this.model.PreservedColumns);
            }
        }

        /// <summary>
        /// Reapplies the sort columns stored by PreserveColumnSettings. In single view,
        /// Grid2SortColumn is left unused.
        /// </summary>
        public void UpdateColumnSorting(bool oneView)
        {
            if (oneView)
            {
                this.inspectionGridControl1.SortColumn = this.model.Grid1SortColumn;
            }
            else
            {
                this.inspectionGridControl1.SortColumn = this.model.Grid1SortColumn;
                this.inspectionGridControl2.SortColumn = this.model.Grid2SortColumn;
            }
        }

        public void ResetColumnOrder(bool resetFirstGrid, bool resetSecondGrid)
        {
            if (resetFirstGrid)
                this.inspectionGridControl1.ResetColumnOrder();
            if (resetSecondGrid)
                this.inspectionGridControl2.ResetColumnOrder();
        }

        public void ResetAppearance(bool clearFirstGrid, bool clearSecondGrid)
        {
            if (clearFirstGrid)
            {
                ResetAppearance(inspectionGridControl1);
            }

            if (clearSecondGrid)
            {
                ResetAppearance(inspectionGridControl2);
            }
        }

        /// <summary>
        /// After selecting the first row, OnAfterSelectChange moves the correlated highlight into
        /// the other grid. When both flags are true, grid 2's selection runs last, so it clears
        /// grid 1's selection.
        /// </summary>
        public void SelectFirstRow(bool selectFirstGrid, bool selectSecondGrid)
        {
            if (selectFirstGrid)
            {
                inspectionGridControl1.SelectFirstRow();
                OnAfterSelectChange(inspectionGridControl1, inspectionGridControl2);
            }

            if (selectSecondGrid)
            {
                inspectionGridControl2.SelectFirstRow();
                OnAfterSelectChange(inspectionGridControl2, inspectionGridControl1);
            }
        }

        public void HighlightDownstreamFieldDifferences()
        {
            // Must highlight downstream grid only
            inspectionGridControl2.HighlightFieldDifferences(this.inspectionGridControl1.InspectionGrid);
        }

        /// <summary>
        /// Decides which grid drives the other. If grid 1 has a user sort, grid 2 is sorted to
        /// match. Otherwise, if grid 2 has one, grid 1 is sorted to match. With no user sort on
        /// either grid, grid 2 is synced to grid 1's rows. The driving grid then gets its first row
        /// selected.
        /// </summary>
        public void AutoSort()
        {
            bool firstSelected = true;

            if (HasSorting(inspectionGridControl1))
            {
                AutoSortInspectionGrid2();
            }

            else if (HasSorting(inspectionGridControl2))
            {
                AutoSortInspectionGrid1();
                firstSelected = false;
            }
            else
            {
                AutoSynInspectionGrid2();
            }
            SelectFirstRow(firstSelected, !firstSelected);
        }

        public void BeginUpdate(bool isFirstGrid, bool isSecondGrid)
        {
            if (isFirstGrid)
                inspectionGridControl1.BeginUpdate();

            if (isSecondGrid)
                inspectionGridControl2.BeginUpdate();
        }

        /// <summary>
        /// Besides ending the update, this calls LoadViewSettings, which reapplies the saved button
        /// states and orientation and saves both grid layouts on every call.
        /// </summary>
        public void EndUpdate(bool isFirstGrid, bool isSecondGrid)
        {
            if (isFirstGrid)
                inspectionGridControl1.EndUpdate();

            if (isSecondGrid)
                inspectionGridControl2.EndUpdate();

            LoadViewSettings();
        }

        public void HideInternalColumns(bool isFirstGrid, bool isSecondGrid)
        {
            if (isFirstGrid)
                HideInternalColumns(inspectionGridControl1);

            if (isSecondGrid)
                HideInternalColumns(inspectionGridControl2);
        }

        public void SaveGridOneLayout()
        {
            SaveLayout(inspectionGridControl1);
        }

        public void SaveGridTwoLayout()
        {
            this.SaveLayout(this.inspectionGridControl2);
        }

        /// <summary>
        /// The sort handler is detached while the layout is applied, so any sort the layout
        /// restores does not re-sort grid 2 or save layouts partway through. It is reattached
        /// afterwards whatever the result.
        /// </summary>
        public bool LoadGridOneLayout() // returns TRUE if layout successfully restored.
        {
            UnSubscribeAfterSortChange(true, false);
            bool result = LoadLayout(inspectionGridControl1);
            SubscribeAfterSortChange(true, false);
            return result;
        }

        /// <summary>
        /// Same as LoadGridOneLayout for grid 2, detaching only grid 2's sort handler.
        /// </summary>
        public bool LoadGridTwoLayout() // returns TRUE if layout successfully restored.
        {
            UnSubscribeAfterSortChange(false, true);
            bool result = LoadLayout(inspectionGridControl2);
            SubscribeAfterSortChange(false, true);
            return result;
        }

        #endregion // Public Methods

        #region Private Methods

        private Image GetImage(string imageName)
        {
            return ImageManager.GetImage(imageName);
        }

        private void InitializeButtonImage()
        {
            this.refreshButton.Image = this.GetImage(refreshIcon);
            this.splitVerticalButton.Image = this.GetImage(splitVerticalIcon);
            this.splitHorizontalButton.Image = this.GetImage(splitHorizontalIcon);
            this.viewVerticalButton.Image = this.GetImage(viewVerticalIcon);
            this.viewHorizontalButton.Image = this.GetImage(viewHorizontalIcon);
            this.clearLayoutsButton.Image = this.GetImage(clearLaypoutsIcon);
        }

        /// <summary>
        /// Each grid is given the other as its AutoHighlightGridControl, which links the two for
        /// cross-highlighting.
        /// </summary>
        private void AddInspectionGridControl()
        {
            inspectionGridControl1 = new InspectionGridControl();
            this.splitContainer1.Panel1.Controls.Add(inspectionGridControl1);
            inspectionGridControl1.Dock = DockStyle.Fill;

            inspectionGridControl2 = new InspectionGridControl();
            this.splitContainer1.Panel2.Controls.Add(inspectionGridControl2);
            inspectionGridControl2.Dock = DockStyle.Fill;

            inspectionGridControl1.AutoHighlightGridControl = inspectionGridControl2;
            inspectionGridControl2.AutoHighlightGridControl = inspectionGridControl1;
        }

        /// <summary>
        /// The sort subscription goes through SubscribeAfterSortChange because it is detached and
        /// reattached around programmatic sorts and layout loads. The other events stay attached
        /// except for the column-move swaps in the handlers.
        /// </summary>
        private void InitializeEventSubscriptions()
        {
            SubscribeAfterSortChange(true, true);
            inspectionGridControl1.AfterRowRegionScroll += InspectionGrid1_AfterRowRegionScroll;
            inspectionGridControl2.AfterRowRegionScroll += InspectionGrid2_AfterRowRegionScroll;

            inspectionGridControl1.AfterCardsScroll += InspectionGrid1_AfterCardsScroll;
            inspectionGridControl2.AfterCardsScroll += InspectionGrid2_AfterCardsScroll;

            inspectionGridControl1.AfterColPosChanged += InspectionGrid1_AfterColPosChanged;
            inspectionGridControl2.AfterColPosChanged += InspectionGrid2_AfterColPosChanged;

            inspectionGridControl1.SelectAllDelegate += InspectionGrid1_SelectAll;
            inspectionGridControl2.SelectAllDelegate += InspectionGrid2_SelectAll;
        }

        /// <summary>
        /// C# events add a handler once per +=, so each call must be matched by one
        /// UnSubscribeAfterSortChange for the same grid. Otherwise the handler would run more than
        /// once per sort.
        /// </summary>
        public void SubscribeAfterSortChange(bool isFirstGrid, bool isSecondGrid)
        {
            if (isFirstGrid)
                inspectionGridControl1.AfterSortChange += InspectionGrid1_AfterSortChange;

            if (isSecondGrid)
                inspectionGridControl2.AfterSortChange += InspectionGrid2_AfterSortChange;
        }

        public void UnSubscribeAfterSortChange(bool isFirstGrid, bool isSecondGrid)
        {
            if (isFirstGrid)
                inspectionGridControl1.AfterSortChange -= InspectionGrid1_AfterSortChange;

            if (isSecondGrid)
                inspectionGridControl2.AfterSortChange -= InspectionGrid2_AfterSortChange;
        }

        /// <summary>
        /// Enables or disables the two view orientation buttons together. The split buttons and the
        /// refresh button have their own helpers because ShowEmptyGrid and ShowOneGrid set them
        /// differently.
        /// </summary>
        private void SetGridButtonEnable(bool enable)
        {
            this.viewVerticalButton.Enabled = enable;
            this.viewHorizontalButton.Enabled = enable;
        }

        private void SetSplitButtonEnable(bool enable)
        {
            this.splitHorizontalButton.Enabled = enable;
            this.splitVerticalButton.Enabled = enable;
        }

        private void SetRefreshButtonEnable(bool enable)
        {
            this.refreshButton.Enabled = enable;
        }

        /// <summary>
        /// Resets row appearance only. Cell appearance and selection are left to
        /// ResetAppearance(InspectionGridControl).
        /// </summary>
        private void ResetAllAppearance()
        {
            inspectionGridControl1.ResetRowAppearance();
            inspectionGridControl2.ResetRowAppearance();
        }

        /// <summary>
        /// Does nothing when the selected grid has no selected rows. Otherwise it clears the other
        /// grid's selection and the row appearance of both grids, has the selected grid highlight
        /// its correlated rows in the other grid's band, and clears the other grid's active row.
        /// </summary>
        private void OnAfterSelectChange(InspectionGridControl selectedGrid, InspectionGridControl autoHighlightGrid)
        {
            // Square highlighting in correlated grid
            if (selectedGrid.NumSelectedRow > 0)
            {
                autoHighlightGrid.ClearSelection();
                ResetAllAppearance();

                selectedGrid.OnRowSelect(autoHighlightGrid.GridBand);
                autoHighlightGrid.ClearActiveRow();
            }
        }

        /// <summary>
        /// A grid counts as user-sorted only when it has sorted columns and SortColumnkey is not
        /// among them. A grid sorted solely or partly by the internal sort column returns false.
        /// </summary>
        private bool HasSorting(InspectionGridControl fromGridControl)
        {
            bool result = false;
            if (fromGridControl.HasSortedColumns && !fromGridControl.SortedColumns.Exists(SortColumnkey))
                result = true;
            return result;
        }

        /// <summary>
        /// Builds one list of columns in on-screen order. Grid 1's columns are placed by header
        /// VisiblePosition; in two-grid view, grid 2's columns follow, also by position, skipping
        /// keys grid 1 already has. Example: grid 1 shows A,B and grid 2 shows B,C, giving A,B,C.
        /// </summary>
        private List<UltraGridColumn> GetColumnList(bool oneView)
        {
            ColumnsCollection firstGridColumns = this.inspectionGridControl1.GridBand.Columns;
            ColumnsCollection secondGridColumns = this.inspectionGridControl2.GridBand.Columns;

            UltraGridColumn[] firstList = new UltraGridColumn[firstGridColumns.Count];

            foreach (UltraGridColumn column in firstGridColumns)
            {
                firstList[column.Header.VisiblePosition] = column;
            }

            List<UltraGridColumn> columns = new List<UltraGridColumn>();

            foreach (UltraGridColumn column in firstList)
            {
                columns.Add(column);
            }

            if (!oneView)
            {
                UltraGridColumn[] secondList = new UltraGridColumn[secondGridColumns.Count];
                foreach (UltraGridColumn column in secondGridColumns)
                {
                    secondList[column.Header.VisiblePosition] = column;
                }

                foreach (UltraGridColumn column in secondList)
                {
                    if (!firstGridColumns.Exists(column.Key))
                    {
                        columns.Add(column);
                    }
                }
            }

            return columns;
        }

        private KeyValuePair<string, SortIndicator> GetGridOneSortColumn()
        {
            return GetGridSortColumn(inspectionGridControl1);
        }

        private KeyValuePair<string, SortIndicator> GetGridTwoSortColumn()
        {
            return GetGridSortColumn(inspectionGridControl2);
        }

        /// <summary>
        /// Returns the last sorted column whose key differs from model.SortColumnkey. If there is
        /// none, it returns the default pair, whose key is null.
        /// </summary>
        private KeyValuePair<string, SortIndicator> GetGridSortColumn(InspectionGridControl grid)
        {
            KeyValuePair<string, SortIndicator> sortcolumn = new KeyValuePair<string, SortIndicator>();

            foreach (UltraGridColumn sortedColumn in grid.GridBand.SortedColumns)
            {
                if (!sortedColumn.Key.Equals(this.model.SortColumnkey))
                {
                    sortcolumn = new KeyValuePair<string, SortIndicator>(sortedColumn.Key, sortedColumn.SortIndicator);
                }
            }

            return sortcolumn;
        }

        /// <summary>
        /// Full reset of one grid: selection, active row, row appearance and cell appearance.
        /// </summary>
        private void ResetAppearance(InspectionGridControl gridControl)
        {
            gridControl.ClearSelection();
            gridControl.ClearActiveRow();

            gridControl.ResetRowAppearance();
            gridControl.ResetCellAppearance();
        }

        private void HideInternalColumns(InspectionGridControl gridControl)
        {
            gridControl.HideCorrelationColumn();
            gridControl.HideAutoSortingColumn();
        }

        /// <summary>
        /// Skipped silently when there is no model. The layout is stored under the grid's title, so
        /// titles must be set, and must differ between the grids, for the two layouts to be kept
        /// apart.
        /// </summary>
        private void SaveLayout(InspectionGridControl gridControl)
        {
            if (this.model != null)
            {
                MemoryStream layout = gridControl.SaveLayout();
                this.model.SaveLayout(gridControl.GridTitle, layout);
            }
        }

        /// <summary>
        /// Returns false when the model holds no layout for this grid's title, or when applying it
        /// throws. The exception is logged at debug level and not rethrown. Unlike SaveLayout, this
        /// reads the model without a null check.
        /// </summary>
        private bool LoadLayout(InspectionGridControl gridControl)
        {
            // by default assume layout is not loaded.
            bool result = false;
            MemoryStream layoutStream = this.model.GetLayout(gridControl.GridTitle);
            if(layoutStream != null)
            {
                try
                {
                    gridControl.LoadLayout(layoutStream);
                    result = true;
                }

                catch
                {
                    log.Debug("Problem loading inspection grid layout.");
                    result = false;
                }
            }
            
            return result;
        }

        /// <summary>
        /// Keeps the two split buttons mutually exclusive. The orientation is changed only when it
        /// differs, and the splitter is then centred; for example, a 900-pixel-wide container in
        /// vertical mode gets a distance of 450.
        /// </summary>
        public void UpdateSplitOrientation(bool vertical)
        {
            this.splitHorizontalButton.Checked = !vertical;
            this.splitVerticalButton.Checked = vertical;

            if (vertical && this.splitContainer1.Orientation != Orientation.Vertical)
            {
                this.splitContainer1.Orientation = Orientation.Vertical;
                this.splitContainer1.SplitterDistance = this.splitContainer1.Width / 2;
            }
            else if (!vertical && this.splitContainer1.Orientation != Orientation.Horizontal)
            {
                this.splitContainer1.Orientation = Orientation.Horizontal;
                this.splitContainer1.SplitterDistance = this.splitContainer1.Height / 2;
            }
        }

        /// <summary>
        /// Applies the view orientation to both grids and saves both layouts, so the new view is
        /// what LoadLayout restores next time.
        /// </summary>
        public void UpdateViewOrientation(bool vertical)
        {
            this.viewHorizontalButton.Checked = !vertical;
            this.viewVerticalButton.Checked = vertical;

            inspectionGridControl1.OnViewHorizontal(!vertical);
            inspectionGridControl2.OnViewHorizontal(!vertical);

            SaveGridOneLayout();
            SaveGridTwoLayout();
        }

        /// <summary>
        /// Assigning CheckState can raise the CheckedChanged handlers, which write the same values
        /// back to Settings. The Update calls then enforce one checked button per pair, with the
        /// vertical buttons deciding the result.
        /// </summary>
        private void LoadViewSettings()
        {
            this.splitHorizontalButton.CheckState = Settings.Default.InspectionControl_splitHorizontal;
            this.splitVerticalButton.CheckState = Settings.Default.InspectionControl_splitVertical;
            this.viewHorizontalButton.CheckState = Settings.Default.InspectionControl_viewHorizontal;
            this.viewVerticalButton.CheckState = Settings.Default.InspectionControl_viewVertical;

            UpdateSplitOrientation(this.splitVerticalButton.Checked);
            UpdateViewOrientation(this.viewVerticalButton.Checked);
        }

        /// <summary>
        /// The button handlers only change Settings in memory. This call, made when the handle is
        /// destroyed, persists them.
        /// </summary>
        private void SaveViewSettings()
        {
            Settings.Default.Save();
        }

        #endregion // Private Methods

        #region Event Handlers

        /// <summary>
        /// Sets the data sources directly rather than through the GridOneDataSource and
        /// GridTwoDataSource setters, so the internal columns are not re-hidden here.
        /// </summary>
        public void ClearInspectionData()
        {
            this.inspectionGridControl1.GridDataSource = null;
            this.inspectionGridControl2.GridDataSource = null;
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            SaveViewSettings();
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Refresh does not reload locally. It asks the mediator to rerun inspection of the current
        /// job.
        /// </summary>
        private void refreshButton_Click(object sender, EventArgs e)
        {
            this.eventMediator.FireEvent(new RunInspectCurrentJobEvent());
        }

        /// <summary>
        /// Acts only when both split buttons are checked, which means the user just checked this
        /// button while the other was on. UpdateSplitOrientation then unchecks the other. The
        /// button's state is stored in Settings in every case.
        /// </summary>
        private void splitVerticalButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.splitVerticalButton.Checked && this.splitHorizontalButton.Checked)
            {
                UpdateSplitOrientation(true);
            }

            Settings.Default.InspectionControl_splitVertical = this.splitVerticalButton.CheckState;
        }

        /// <summary>
        /// Mirror of splitVerticalButton_CheckedChanged for the horizontal split.
        /// </summary>
        private void splitHorizontalButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.splitHorizontalButton.Checked && this.splitVerticalButton.Checked)
            {
                UpdateSplitOrientation(false);
            }

            Settings.Default.InspectionControl_splitHorizontal = this.splitHorizontalButton.CheckState;
        }

        /// <summary>
        /// Same exclusive-pair logic as the split handlers, applied to the grid view orientation.
        /// </summary>
        private void viewHorizontalButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.viewHorizontalButton.Checked && this.viewVerticalButton.Checked)
            {
                UpdateViewOrientation(false);
            }

            Settings.Default.InspectionControl_viewHorizontal = this.viewHorizontalButton.CheckState;
        }

        private void viewVerticalButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.viewVerticalButton.Checked && this.viewHorizontalButton.Checked)
            {
                UpdateViewOrientation(true);
            }

            Settings.Default.InspectionControl_viewVertical = this.viewVerticalButton.CheckState;
        }

        /// <summary>
        /// Nothing changes unless the user confirms with Yes.
        /// </summary>
        private void clearLayoutsButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Resources.ClearInspectionLayoutWarnings, Resources.ClearInspectionLayoutTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // First, we need to clear inspection grid data. If not, clearing layout will mess up the column width/position settings.
                ClearInspectionData();
                // Clear all the layout.
                this.model.ClearLayouts();
                // Fire run Inspection current job event, which will recreate the grid data & layout.
                this.eventMediator.FireEvent(new RunInspectCurrentJobEvent());
            }
        }

        /// <summary>
        /// With a single inspection point nothing is mirrored or recorded. Otherwise grid 2 is
        /// re-sorted to match grid 1 (which also saves both layouts), grid 1's sorted columns are
        /// recorded in the model, and any sort stored for grid 2 is cleared.
        /// </summary>
        private void InspectionGrid1_AfterSortChange(object sender, EventArgs e)
        {
            if (model.NumInspectionPoints > 1)
            {
                AutoSortInspectionGrid2();
                model.GetGridSortedColumns(this.GridOneTitle, this.GridOneSortedColumns);
                model.ClearPointSortedColumns(this.GridTwoTitle);
            }
        }

        /// <summary>
        /// Mirror of InspectionGrid1_AfterSortChange for grid 2, but without the point count check.
        /// It saves the layouts itself, because AutoSortInspectionGrid1 does not.
        /// </summary>
        private void InspectionGrid2_AfterSortChange(object sender, EventArgs e)
        {
            AutoSortInspectionGrid1();
            model.GetGridSortedColumns(this.GridTwoTitle, this.GridTwoSortedColumns);
            model.ClearPointSortedColumns(this.GridOneTitle);

            SaveLayout(inspectionGridControl1);
            SaveLayout(inspectionGridControl2);
        }

        /// <summary>
        /// Grid 2's sort handler is detached while it is sorted to match grid 1. Otherwise the
        /// programmatic sort would fire InspectionGrid2_AfterSortChange and sort grid 1 back, and
        /// the two grids would keep triggering each other.
        /// </summary>
        private void AutoSortInspectionGrid2()
        {
            this.UnSubscribeAfterSortChange(false, true);
            inspectionGridControl2.OnAutoSort(inspectionGridControl1.GridBand);
            this.SubscribeAfterSortChange(false, true);

            SaveLayout(inspectionGridControl1);
            SaveLayout(inspectionGridControl2);
        }

        /// <summary>
        /// Same detach-and-reattach guard as AutoSortInspectionGrid2, but it uses AutoSyn and saves
        /// no layouts.
        /// </summary>
        private void AutoSynInspectionGrid2()
        {
            this.UnSubscribeAfterSortChange(false, true);
            inspectionGridControl2.AutoSyn(inspectionGridControl1.GridBand);
            this.SubscribeAfterSortChange(false, true);
        }

        /// <summary>
        /// Guards grid 1's sort handler while grid 1 is sorted to match grid 2. Saving the layouts
        /// is left to the caller.
        /// </summary>
        private void AutoSortInspectionGrid1()
        {
            this.UnSubscribeAfterSortChange(true, false);
            inspectionGridControl1.OnAutoSort(inspectionGridControl2.GridBand);
            this.SubscribeAfterSortChange(true, false);
        }

        /// <summary>
        /// Scrolls grid 2 to follow grid 1's visible rows, but only when there is more than one
        /// inspection point.
        /// </summary>
        void InspectionGrid1_AfterRowRegionScroll(object sender, RowScrollRegionEventArgs e)
        {
            if (model.NumInspectionPoints > 1)
            {
                inspectionGridControl2.OnAutoScrollRow(e.RowScrollRegion.VisibleRows);
            }
        }

        /// <summary>
        /// Scrolls grid 1 to follow grid 2's visible rows. There is no point count check here.
        /// </summary>
        void InspectionGrid2_AfterRowRegionScroll(object sender, RowScrollRegionEventArgs e)
        {
            inspectionGridControl1.OnAutoScrollRow(e.RowScrollRegion.VisibleRows);
        }

        /// <summary>
        /// Card view counterpart of the row scroll sync. Grid 2 follows grid 1's first visible card
        /// row.
        /// </summary>
        void InspectionGrid1_AfterCardsScroll(object sender, AfterCardsScrollEventArgs e)
        {
            if (model.NumInspectionPoints > 1)
            {
                inspectionGridControl2.OnAutoScrollCard(e.Rows.FirstVisibleCardRow);
            }
        }

        void InspectionGrid2_AfterCardsScroll(object sender, AfterCardsScrollEventArgs e)
        {
            inspectionGridControl1.OnAutoScrollCard(e.Rows.FirstVisibleCardRow);
        }

        /// <summary>
        /// Grid 1's layout is always saved. With more than one point, the column move is replayed
        /// in grid 2 with grid 2's handler detached, so the replay does not echo back into grid 1;
        /// grid 2's layout is then saved.
        /// </summary>
        void InspectionGrid1_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
        {
            SaveLayout(inspectionGridControl1);

            if (model.NumInspectionPoints > 1)
            {
                inspectionGridControl2.AfterColPosChanged -= InspectionGrid2_AfterColPosChanged;
                inspectionGridControl2.OnAfterColPosChanged(e);
                inspectionGridControl2.AfterColPosChanged += InspectionGrid2_AfterColPosChanged;

                SaveLayout(inspectionGridControl2);
            }
        }

        /// <summary>
        /// Replays the move in grid 1 with grid 1's handler detached, then saves both layouts.
        /// There is no point count check here.
        /// </summary>
        void InspectionGrid2_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
        {
            inspectionGridControl1.AfterColPosChanged -= InspectionGrid1_AfterColPosChanged;
            inspectionGridControl1.OnAfterColPosChanged(e);
            inspectionGridControl1.AfterColPosChanged += InspectionGrid1_AfterColPosChanged;

            SaveLayout(inspectionGridControl1);
            SaveLayout(inspectionGridControl2);
        }

        /// <summary>
        /// Selects all rows in grid 1. The correlated highlight is pushed to grid 2 only when there
        /// is more than one inspection point.
        /// </summary>
        void InspectionGrid1_SelectAll(object sender, EventArgs e)
        {
            inspectionGridControl1.SelectAllRows();

            if (model.NumInspectionPoints > 1)
            {
                OnAfterSelectChange(inspectionGridControl1, inspectionGridControl2);
            }
        }

        /// <summary>
        /// Selects all rows in grid 2 and always pushes the highlight into grid 1.
        /// </summary>
        void InspectionGrid2_SelectAll(object sender, EventArgs e)
        {
            inspectionGridControl2.SelectAllRows();
            OnAfterSelectChange(inspectionGridControl2, inspectionGridControl1);
        }

        #endregion // Event Handlers

        /// <summary>
        /// Shows a fixed message for F1 help and marks the request handled, so it is not passed on
        /// to parent controls.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            base.OnHelpRequested(hevent);
            MessageBox.Show(Resources.HelpRequestedMsg);
            hevent.Handled = true;
        }

        /// <summary>
        /// Disposes the designer components, then lets the base class dispose the child controls,
        /// including both grids.
        /// </summary>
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
        /// Designer-generated layout. The split vertical and view horizontal buttons start checked,
        /// which is the default until LoadViewSettings applies saved settings. Every toggle button
        /// has CheckOnClick enabled, and its CheckedChanged handler enforces the one-of-two rule.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectionControl));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.infoLabel = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.refreshButton = new System.Windows.Forms.ToolStripButton();
            this.clearLayoutsButton = new System.Windows.Forms.ToolStripButton();
            this.splitVerticalButton = new System.Windows.Forms.ToolStripButton();
            this.splitHorizontalButton = new System.Windows.Forms.ToolStripButton();
            this.viewHorizontalButton = new System.Windows.Forms.ToolStripButton();
            this.viewVerticalButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.infoLabel);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // infoLabel
            // 
            resources.ApplyResources(this.infoLabel, "infoLabel");
            this.infoLabel.Name = "infoLabel";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshButton,
            this.clearLayoutsButton,
            this.splitVerticalButton,
            this.splitHorizontalButton,
            this.viewHorizontalButton,
            this.viewVerticalButton});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // refreshButton
            // 
            this.refreshButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.refreshButton, "refreshButton");
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // clearLayoutsButton
            // 
            this.clearLayoutsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.clearLayoutsButton, "clearLayoutsButton");
            this.clearLayoutsButton.Name = "clearLayoutsButton";
            this.clearLayoutsButton.Click += new System.EventHandler(this.clearLayoutsButton_Click);
            // 
            // splitVerticalButton
            // 
            this.splitVerticalButton.Checked = true;
            this.splitVerticalButton.CheckOnClick = true;
            this.splitVerticalButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.splitVerticalButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.splitVerticalButton, "splitVerticalButton");
            this.splitVerticalButton.Name = "splitVerticalButton";
            this.splitVerticalButton.CheckedChanged += new System.EventHandler(this.splitVerticalButton_CheckedChanged);
            // 
            // splitHorizontalButton
            // 
            this.splitHorizontalButton.CheckOnClick = true;
            this.splitHorizontalButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.splitHorizontalButton, "splitHorizontalButton");
            this.splitHorizontalButton.Name = "splitHorizontalButton";
            this.splitHorizontalButton.CheckedChanged += new System.EventHandler(this.splitHorizontalButton_CheckedChanged);
            // 
            // viewHorizontalButton
            // 
            this.viewHorizontalButton.Checked = true;
            this.viewHorizontalButton.CheckOnClick = true;
            this.viewHorizontalButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.viewHorizontalButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.viewHorizontalButton, "viewHorizontalButton");
            this.viewHorizontalButton.Name = "viewHorizontalButton";
            this.viewHorizontalButton.CheckedChanged += new System.EventHandler(this.viewHorizontalButton_CheckedChanged);
            // 
            // viewVerticalButton
            // 
            this.viewVerticalButton.CheckOnClick = true;
            this.viewVerticalButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.viewVerticalButton, "viewVerticalButton");
            this.viewVerticalButton.Name = "viewVerticalButton";
            this.viewVerticalButton.CheckedChanged += new System.EventHandler(this.viewVerticalButton_CheckedChanged);
            // 
            // InspectionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "InspectionControl";
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
