/*
 * Shows one table of a DataSet in an Infragistics UltraGrid and keeps it in step with a second
 * grid, the 'Upstream' tile, through the owner that holds both controls. Rows of different grids
 * belong together when the correlation[] arrays in their Correlationkey column match under
 * IsCorrelatedRow. That one rule drives row highlighting, auto-sorting, auto-scrolling and the
 * colouring of changed, unchanged and appended fields. The owner sets GridDataSource,
 * Correlationkey and SortColumnKey, then calls OnRowSelect, AutoSyn, OnAutoScrollRow,
 * OnAutoScrollCard or HighlightFieldDifferences with the other grid's band or rows. Grid events
 * are re-raised with this control as sender so the owner can pass them on, and
 * OnAfterColPosChanged copies column moves, sizes and hidden states from one instance to another.
 * When there is no data, the grid is hidden and a docked info label is shown in its place.
 */
namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    using Infragistics.Shared;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;

    using Elvizo.IXNEDEX.Controls;
    using UserControl = Elvizo.IXNEDEX.Controls.UserControl;
    using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Data;
    using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Properties;
    using Elvizo.IXNEDEX.Utilities;

    /// <summary>
    /// German: der Gitter
    /// </summary>
    public class InspectionGridControl : UserControl, ISelectionStrategyFilter
    {
        #region Fields...
        #region Constants...
        /// <summary>
        /// Image names passed to ImageManager.GetImage. The first two set the context menu icons in
        /// InitializeButtonImage, and typeListIcon is drawn in every cell of a column whose data
        /// type is items.
        /// </summary>
        private const string selectAllIcon = "table_selection_all.png";
        private const string copyIcon = "copy.png";
        private const string typeListIcon = "type_list.png";
        private const string typeSchemaIcon = "type_schema.png";
        /// <summary>
        /// Prefix test used by HideCorrelationColumn. The comparison is an exact, case-sensitive
        /// match on the first characters of a column key, so "InternalIndexKey" and
        /// "InternalIndexKey7" are hidden but "internalIndexKey" is not.
        /// </summary>
        private const string indexKey = "InternalIndexKey";
        #endregion

        /// <summary>
        /// Key of the DataTable column that AutoSyn fills with upstream row positions. The same key
        /// is the fallback ascending sort in ultraGrid1_AfterSortChange and the column hidden by
        /// HideAutoSortingColumn.
        /// </summary>
        private string sortColumnKey = string.Empty;
        /// <summary>
        /// Name of the column whose cell Value holds a correlation[] for each row. Every matching
        /// method reads this same key on the other grid's rows too, so both grids must expose the
        /// array under an identical column key.
        /// </summary>
        private string correlationkey = string.Empty;
        // INTENT: indicator whether the sorted column exist
        private KeyValuePair<string, SortIndicator> sortColumn;

        /// <summary>
        /// Fore colours written by HighlightCorrelatedField and HighlightNewRecord: changedColor
        /// for a value that differs from the correlated upstream cell, appendedColor for a column
        /// or a whole row with no upstream counterpart.
        /// </summary>
        private readonly Color changedColor = Color.Green;
        private readonly Color appendedColor = Color.Blue;
        // Cell fore color of fields that are unchanged against the correlated upstream row
        private Color noChangeColor;
        /// <summary>
        /// Both appearances are created once in CreateAppearance and the same instances are
        /// assigned to many rows, so changing one of their properties affects every row that holds
        /// it.
        /// </summary>
        private Infragistics.Win.Appearance defaultAppearance;
        private Infragistics.Win.Appearance highlightAppearance;
        /// <summary>
        /// Created once in the constructor and handed to the grid by GetSelectionStrategy for every
        /// UltraGridRow.
        /// </summary>
        private readonly ISelectionStrategy rowSelectionStrategy;

        /// <summary>
        /// Set only while ultraGrid1_AfterCellActivate adds and re-activates a row, so the nested
        /// AfterCellActivate raised by that work returns at once instead of adding again.
        /// </summary>
        private bool addingNewRow;
        #endregion

        #region constructors...
        public InspectionGridControl()
        {
            // The designer controls must exist before images, appearances and event subscriptions
            // touch them. InitializeComponent also wires its own handlers first, so those run
            // before the ones added in InitializeEventSubscriptions.
            InitializeComponent();

            GridCustomizedString.CustomizedString();

            InitializeButtonImage();
            CreateAppearance();
            InitializeEventSubscriptions();
            // From here on the grid asks this control, through GetSelectionStrategy, which
            // selection strategy applies to each item it selects.
            this.ultraGrid1.SelectionStrategyFilter = this;

            // The strategy is given this control; AutoHighlightGridControl later redirects it to
            // the upstream grid control.
            this.rowSelectionStrategy = new InspectionSelectionStrategy(this);
        }
        #endregion

        #region Events...
        /// <summary>
        /// German: sortieren geaendern
        /// </summary>
        public event EventHandler AfterSortChange;

        /// <summary>
        /// These three events re-raise the matching grid events unchanged but with this control as
        /// sender. AfterSortChange above does the same with a new, empty EventArgs instead of the
        /// grid's band arguments.
        /// </summary>
        public event RowScrollRegionEventHandler AfterRowRegionScroll;

        public event AfterCardsScrollEventHandler AfterCardsScroll;

        public event AfterColPosChangedEventHandler AfterColPosChanged;

        /// <summary>
        /// German: Alle auswaehlen
        /// </summary>
        public event EventHandler SelectAllDelegate;
        #endregion

        #region Properties...
        public UltraGrid InspectionGrid
        {
            get { return this.ultraGrid1; }
        }

        public string GridTitle
        {
            // The title is kept as the grid's caption text, so reading it returns whatever the
            // grid currently shows.
            get { return ultraGrid1.Text; }
            set
            {
                // The setter also refreshes the "no data" message, because that message embeds the
                // title; SetInfoLabel leaves the label alone while it is hidden.
                this.ultraGrid1.Text = value;

                // Setup info label text
                SetInfoLabel(); 
            }
        }

        public object GridDataSource
        {
            // Set-only. The source is always bound first; only then is the grid or the info label
            // chosen. Any source that is not a DataSet, and a DataSet whose first table lacks
            // tables, columns or rows, counts as empty.
            set
            {
                this.ultraGrid1.DataSource = value;
                
                DataSet dataSet = value as DataSet;
                if (null == dataSet ||
                    dataSet.Tables.Count < 1 ||
                    dataSet.Tables[0].Columns.Count < 1 ||
                   dataSet.Tables[0].Rows.Count < 1)
                {
                    // For example, a DataSet with one table of five columns and zero rows is still
                    // bound, but the user sees only the message formatted with GridTitle.
                    ShowEmptyGrid();
                }
                else
                {
                    ShowGrid();
                }
            }
        }

        public UltraGridBand GridBand
        {
            get
            {
                // Band 0 is the root band; all sorting, column and highlighting work in this
                // control targets it. Child bands are touched only when
                // ultraGrid1_InitializeLayout sets their captions.
                return ultraGrid1.DisplayLayout.Bands[0];
            }
        }

        public int NumSelectedRow
        {
            get
            {
                return this.ultraGrid1.Selected.Rows.Count;
            }
        }

        public string Correlationkey
        {
            get
            {
                return this.correlationkey;
            }
            set
            {
                this.correlationkey = value;
            }
        }

        public string SortColumnKey
        {
            get { return sortColumnKey; }
            set { sortColumnKey = value; }
        }

        public KeyValuePair<string, SortIndicator> SortColumn
        {
            get { return sortColumn; }
            set 
            { 
                // The stored pair is applied at once. Every existing sort is dropped first, so at
                // most one column, the one named by the key, stays sorted afterwards.
                sortColumn = value;

                // Clean up sorted columns
                GridBand.SortedColumns.Clear();

                // Add new existent column
                if(!string.IsNullOrEmpty(this.sortColumn.Key) && 
                   GridBand.Columns.Exists(this.sortColumn.Key))
                {
                    // Ascending adds the column with descending = false. Any other indicator, None
                    // included, adds it with descending = true; for example ("Price", None) leaves
                    // Price sorted descending. A key that is empty or not in band 0 leaves the
                    // band unsorted.
                    if (this.sortColumn.Value == SortIndicator.Ascending)
                    {
                        GridBand.SortedColumns.Add(this.sortColumn.Key, false);
                    }
                    else
                    {
                        GridBand.SortedColumns.Add(this.sortColumn.Key, true);
                    }
                }
            }
        }

        public bool HasSortedColumns
        {
            get { return GridBand.HasSortedColumns; }
        }

        public SortedColumnsCollection SortedColumns
        {
            get 
            {
                return this.GridBand.SortedColumns; 
            }
        }

        /// <summary>
        /// Sets the required AutoHighlightGridControl for this instance.
        /// During construction this
        /// must be set to <see langword="this"/>, but then later on
        /// to the 'Upstream' grid control as this is the GridControl that is being synced to.
        /// When creating something other than the 'Upstream'
        /// tile (in the EsdWorkbench), this too must be set to
        /// the 'Upstream' grid control.
        /// </summary>
        public InspectionGridControl AutoHighlightGridControl
        {
            set
            {
                // The constructor always stores an InspectionSelectionStrategy, so the value is
                // passed on; the pattern check only guards against some other strategy type.
                if ( this.rowSelectionStrategy is InspectionSelectionStrategy )
                {
                    ( this.rowSelectionStrategy as InspectionSelectionStrategy ).AutoHighlightGridControl = value;
                }
            }
        }
        #endregion

        #region UI


        public void ShowEmptyGrid()
        {
            // The label fills the whole control so that it takes the place of the hidden grid, and
            // GridTitle is formatted into the resource message.
            this.infoLabel.Visible = true;
            this.infoLabel.Dock = DockStyle.Fill;
            this.infoLabel.Text = string.Format(Resources.NoInpsectionDataString, this.GridTitle);
            this.ultraGrid1.Visible = false;
        }

        public void ShowGrid()
        {
            this.infoLabel.Visible = false;
            this.ultraGrid1.Visible = true;
        }

        public void SetInfoLabel()
        {
            // Only a visible label is rewritten; ShowEmptyGrid formats the text again when it
            // makes the label visible.
            if (this.infoLabel.Visible)
            {
                this.infoLabel.Text = string.Format(Resources.NoInpsectionDataString, this.GridTitle);
            }
        }

        public void OnGroupBy(bool isGrouping)
        {
            if (isGrouping)
            {
                // Switches to Outlook-style grouping and expands every group row, including nested
                // ones (ExpandAll(true)), so grouped data is not collapsed after the switch.
                this.ultraGrid1.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
                this.ultraGrid1.Rows.ExpandAll(true);
            }
            else
            {
                this.ultraGrid1.DisplayLayout.ViewStyleBand = ViewStyleBand.Horizontal;
            }
        }

        /// <summary>
        /// German: Grid horizontal
        /// </summary>
        /// <param name="isHorizontalView"></param>
        public void OnViewHorizontal(bool isHorizontalView)
        {
            if (isHorizontalView)
            {
                // Horizontal view means ordinary rows; false switches band 0 to card view, which
                // SelectFirstRow and OnAutoScrollCard then handle through the card row properties.
                this.ultraGrid1.DisplayLayout.Bands[0].CardView = false;
            }
            else
            {
                this.ultraGrid1.DisplayLayout.Bands[0].CardView = true;
            }
        }

        
        public void SetGridDataForegroundColor(bool isGridDataStale, bool setCellForeColor)
        {
            // Stale data is drawn in dark gray, current data in black, and the info label follows
            // the same colour.
            Color colorToBeApplied = Color.Black;
            if (isGridDataStale)
            {
                colorToBeApplied = Color.DarkGray;
            }

            this.ultraGrid1.DisplayLayout.Appearance.ForeColor = colorToBeApplied;

            // Need to set cell foreground, otherwise, the cell foreground won't follow the grid foreground settng
            if (setCellForeColor)
            {
                // Cells that already carry their own ForeColor, for example from
                // HighlightFieldDifferences, keep it unless setCellForeColor is true. This call
                // overwrites every data cell of band 0.
                this.SetCellForeColor(colorToBeApplied);
            }

            // Info label color
            this.infoLabel.ForeColor = colorToBeApplied;
        }

        public void UpdateColumnSettings(List<UltraGridColumn> preservedColumnList)
        {
            // Copies position, width and hidden state from a list of columns, for example from
            // another grid, onto band 0. Matching is by key; columns not in the list keep their
            // current settings.
            ColumnsCollection columnsCollection1 = ultraGrid1.DisplayLayout.Bands[0].Columns;
            int colCount = preservedColumnList.Count;

            // Loop through column settings from Sandbox tile, update the chosen
            // settings to Display tile
            for (int i = 0; i < colCount; i++)
            {
                UltraGridColumn preservedColumn = preservedColumnList[i];
                string column1Key = preservedColumn.Key;
                // Check if column exist;
                if (columnsCollection1.Exists(column1Key))
                {
                    // Update selected column positions to Display tile
                    UltraGridColumn column1 = columnsCollection1[column1Key];
                    // The position is the column's index in the list, not the preserved column's
                    // own VisiblePosition. For example, the list [B, A] puts B at 0 and A at 1; a
                    // key missing here still uses up its index.
                    column1.Header.VisiblePosition = i;

                    // Update selected column width to Display tile
                    column1.Width = preservedColumn.Width;

                    // Update selected column hidden to Display tile
                    column1.Hidden = preservedColumn.Hidden;
                }
            } // end for
        }

        public void ResetColumnOrder()
        {
            // Restores the DataTable's column order. Nothing happens if the source is not a
            // DataSet or has no tables.
            DataSet dataSet = ultraGrid1.DataSource as DataSet;
            if (null != dataSet && dataSet.Tables.Count > 0)
            {
                DataColumnCollection columns = dataSet.Tables[0].Columns;
                foreach (UltraGridColumn column in ultraGrid1.DisplayLayout.Bands[0].Columns)
                {
                    // DataColumnCollection.IndexOf returns -1 for a grid column that has no column
                    // of that name in the first table, and that value is assigned as the position
                    // as it stands.
                    column.Header.VisiblePosition = columns.IndexOf(column.Key);
                }
            }
        }

        public void HideCorrelationColumn()
        {
            // INTENT: hide correlation column and index column from Column Chooser
            foreach (UltraGridBand band in ultraGrid1.DisplayLayout.Bands)
            {
                foreach (UltraGridColumn column in band.Columns)
                {
                    string key = column.Key;
                    // Every band is scanned, so child bands lose their correlation and index
                    // columns too. A column is hidden when its key equals correlationkey or starts
                    // with indexKey.
                    if (this.correlationkey.Equals(key) ||
                        key.Length >= indexKey.Length && indexKey.Equals(key.Substring(0, indexKey.Length)))
                    {
                        HideColumn(column);
                    }
                }
            }
        }

        public void HideAutoSortingColumn()
        {
            ColumnsCollection columns = ultraGrid1.DisplayLayout.Bands[0].Columns;
            if (columns.Exists(this.sortColumnKey))
            {
                // Hides the column only if it exists in band 0; other bands are not searched.
                HideColumn(columns[sortColumnKey]);
            }
        }

        public void ClearSelection()
        {
            // The selection is cleared only when something is selected, and the active row is
            // cleared in every case.
            if (ultraGrid1.Selected.Rows.Count > 0)
            {
                ultraGrid1.Selected.Rows.Clear();
            }

            ClearActiveRow();
        }

        public void ClearActiveRow()
        {
            // Without an active row the grid shows no ActiveRowAppearance highlight.
            ultraGrid1.ActiveRow = null;
        }
        public void ResetRowAppearance()
        {
            // INTENT: Cause, apparently reseting AllRows appearance doesn't reset row appearance
            foreach (UltraGridRow row in ultraGrid1.DisplayLayout.Bands[0].GetRowEnumerator(GridRowType.DataRow))
            {
                // Rows highlighted by OnRowSelect keep highlightAppearance until this reassigns
                // the shared defaultAppearance to each band-0 data row.
                row.Appearance = defaultAppearance;
            }
        }

        /// <summary>
        /// Writes defaultAppearance's ForeColor into every band-0 data cell through
        /// SetCellForeColor, which overwrites the colours left by HighlightFieldDifferences.
        /// </summary>
        public void ResetCellAppearance()
        {
            // INTENT: Cause, apparently reseting AllRows appearance doesn't reset row appearance
            SetCellForeColor(defaultAppearance.ForeColor);
        }

        /// <summary>
        /// Highlight rows that correlate with selected row(s) in this display
        /// </summary>
        /// <param name="targetBand">Grid band in which the correlated rows are highlighted</param>
        public void OnRowSelect(UltraGridBand targetBand)
        {
            // The current cursor is stored so that it can be restored after the nested scan, which
            // costs selected rows × target rows IsCorrelatedRow checks.
            Cursor tmCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            // Row selection always occurs on 'Upstream' tile
            SelectedRowsCollection selectedRowCollection = this.ultraGrid1.Selected.Rows;

            // Holds the last target row highlighted, so that after the scan the grid activates
            // that row.
            UltraGridRow correlatedRow = null;
            foreach (UltraGridRow sourceRow in selectedRowCollection)
            {
                CellsCollection cells = sourceRow.Cells;
                if (null != cells)
                {
                    correlation[] sourceRowCorrelation = cells[this.correlationkey].Value as correlation[];
                    // Selected rows whose correlation array is missing or empty are skipped.
                    // IsCorrelatedRow treats an empty array as matching everything, so without
                    // this length check such a row would highlight every target row.
                    if (sourceRowCorrelation != null && sourceRowCorrelation.Length > 0)
                    {
                        foreach (UltraGridRow targetRow in targetBand.GetRowEnumerator(GridRowType.DataRow))
                        {
                            CellsCollection cells2 = targetRow.Cells;
                            if (null != cells2)
                            {
                                correlation[] targetCorrelations = cells2[this.correlationkey].Value as correlation[];
                                if ((targetCorrelations != null) && IsCorrelatedRow(sourceRowCorrelation, targetCorrelations))
                                {
                                    // Earlier highlights are not removed here; they add up until
                                    // ResetRowAppearance runs.
                                    targetRow.Appearance = highlightAppearance;
                                    correlatedRow = targetRow;
                                }
                            } // if (null != cells2)
                        } // foreach target
                    } // if ( null != sourceRowCorrelation)
                } // if (null != cells)
            } // foreach source

            if (correlatedRow != null)
            {
                // Activating the row scrolls it into view in the target grid.
                correlatedRow.Activate();
            }

            this.Cursor = tmCursor;
        }


        /// <summary>
        /// Select first row of current display
        /// </summary>
        public void SelectFirstRow()
        {
            UltraGridRow firstVisibleRow;
            // In card view the first visible card is taken; otherwise the first row shown in the
            // active row scroll region. If neither exists, nothing is selected.
            if (GridBand.CardView)
            {
                firstVisibleRow = ultraGrid1.Rows.FirstVisibleCardRow;
            }
            else
            {
                firstVisibleRow = ultraGrid1.ActiveRowScrollRegion.FirstRow;
            }

            if (firstVisibleRow != null)
            {
                ultraGrid1.ActiveRow = firstVisibleRow;
                firstVisibleRow.Selected = true;
            }
        }

        /// <summary>
        /// German: Setzen Farbe
        /// </summary>
        /// <param name="upsreamGrid1"></param>
        public void HighlightFieldDifferences(UltraGrid upsreamGrid1)
        {
            // Colours every cell of this grid's top-level rows against the first correlated row of
            // the upstream grid: changed, unchanged, appended column, or an entire row with no
            // upstream match.
            RowsCollection outRowsCollection = upsreamGrid1.Rows;

            // Columns to be compared
            // Use output column so the input columns won't contains the appended column
            ColumnsCollection outColumnCollection = upsreamGrid1.DisplayLayout.Bands[0].Columns;

            // For each display row, the upstream rows are scanned in order and the first
            // correlated one decides the colours; later matches are ignored.
            foreach (UltraGridRow displayRow in this.ultraGrid1.Rows)
            {
                bool isMatched = false;
                CellsCollection cells = displayRow.Cells;
                if ( null != cells )
                {
                    correlation[] correlations = cells[this.correlationkey].Value as correlation[];
                    foreach (UltraGridRow row in outRowsCollection)
                    {
                        // When the upstream grid is grouped, its top-level rows are group-by rows,
                        // so their child rows are searched one level down, using each child's own
                        // band columns for the comparison.
                        if ( row is UltraGridGroupByRow )
                        {
                            UltraGridGroupByRow groupByRow = row as UltraGridGroupByRow;
                            foreach ( UltraGridRow r in groupByRow.Rows )
                            {
                                isMatched = HighlightCorrelatedField(r.Cells, cells, r.Band.Columns, correlations);
                                if ( isMatched )
                                {
                                    break;
                                }
                            } // foreach groupby

                            if (isMatched)
                            {
                                break;
                            }
                            // continue to next row
                            continue;
                        } // if (groupby)

                        isMatched = HighlightCorrelatedField(row.Cells, cells, outColumnCollection, correlations);

                        if (isMatched)
                        {
                            break;
                        }
                    } // foreach row

                    // No upstream row correlates, so HighlightNewRecord marks every cell of this
                    // row as appended.
                    if (!isMatched)
                    {
                        HighlightNewRecord(cells);
                    }
                } // if (display row cell not null)
            } // Set Difference
        }

        /// <summary>
        /// Returns whether the upstream cells correlate with the display row, and colours the
        /// display row's cells only when they do. A missing upstream correlation array counts as no
        /// match.
        /// </summary>
        private bool HighlightCorrelatedField(CellsCollection inputCells, CellsCollection outputCells, ColumnsCollection upstreamColumnCollection, correlation[] outputRowCorrelations)
        {
            bool isMatched = false;
            if (null != inputCells)
            {
                correlation[] inputRowCorrelation = inputCells[this.correlationkey].Value as correlation[];
                if (inputRowCorrelation != null && IsCorrelatedRow(inputRowCorrelation, outputRowCorrelations))
                {
                    isMatched = true;
                    HighlightCorrelatedField(inputCells, outputCells, upstreamColumnCollection);
                }
            }
            return isMatched;
        }

        public void OnAutoSort(UltraGridBand fromBand)
        {
            // AutoSyn runs only when the upstream band has at least one sorted column; otherwise
            // this grid is left as it is.
            if (fromBand.HasSortedColumns)
            {
                AutoSyn(fromBand);
            }
        }

        /// <summary>
        /// The method takes vertical index from 'Upstream' tile, loop through 'Display' tile.
        /// If the correlated row is a 'Normalized', set the 'Normalized' row with the same
        /// vertical index and auto sort to that column. If no normalized row found, set
        /// 999999 to its validation column.
        /// </summary>
        /// <param name="fromBand"></param>
        public void AutoSyn(UltraGridBand fromBand)
        {
            // To be changed grid tile
            UltraGridBand toBand = this.GridBand;

            // tile is not empty
            DataSet dataSet = ultraGrid1.DataSource as DataSet;
            // Value written for rows with no correlated upstream row, so that an ascending sort on
            // the column puts them after every real upstream position.
            int rank = 999999;
            if (dataSet != null && dataSet.Tables.Count > 0 )
            {
                // INTENT: loop through every row in 'Display' tile
                foreach (DataRow targetRow in dataSet.Tables[0].Rows)
                {
                    // INTENT: if found the creation row one the 'Upstream' tile
                    // configure 'Normalized' row in order
                    bool created = false;
                    // Row in 'Display' tile
                    correlation[] targetCorrelation = targetRow[this.correlationkey] as correlation[];
                    // Row from the 'Upstream' tile
                    foreach (UltraGridRow sourceRow in fromBand.GetRowEnumerator(GridRowType.DataRow))
                    {
                        // Every upstream data row is compared and the loop does not stop at a
                        // match. When several upstream rows correlate, the Index of the last one
                        // enumerated is what remains in the cell.
                        if ( null != sourceRow.Cells )
                        {
                            correlation[] sourceCorrelation = sourceRow.Cells[this.correlationkey].Value as correlation[];
                            if (IsCorrelatedRow(sourceCorrelation, targetCorrelation))
                            {
                                // German: Zeile Index; the greater, the lower
                                targetRow[this.sortColumnKey] = sourceRow.Index;
                                // Example: upstream rows at positions 0, 1 and 2, where this table
                                // row correlates only with the row at 2, so the row receives 2 and
                                // sorts after rows that got 0 or 1.
                                created = true;
                            }
                        }
                    }

                    // A missing correlation array on this table row also ends up here, because
                    // IsCorrelatedRow returns false for null.
                    if (!created)
                    {
                        // INTENT: If target row is 'Normalized' but no creation correlated row
                        // in order to set the 'normalized' row to a big number, like 99999
                        targetRow[this.sortColumnKey] = rank;
                    }
                } // foreach row loop

                // INTENT: set up column sort indicator
                if ( toBand.Columns.Exists(sortColumnKey) )
                {
                    // The values are written into the DataTable itself, so sortColumnKey must name
                    // a column of that table or the DataRow indexer throws. Setting the indicator
                    // then sorts the grid by the new values.
                    toBand.Columns[sortColumnKey].SortIndicator = SortIndicator.Ascending;
                }
            }
        }

        public void OnAutoScrollRow(VisibleRowsCollection fromVisibleRowsCollection)
        {
            // Takes the upstream grid's first visible row and scrolls this grid so that its first
            // correlated row is at the top. A missing or empty correlation array on that upstream
            // row leaves the scroll position unchanged.
            if (fromVisibleRowsCollection.Count > 0)
            {
                CellsCollection cells = fromVisibleRowsCollection[0].Row.Cells;
                if ( null != cells )
                {
                    correlation[] fromRowCorrelations = cells[this.correlationkey].Value as correlation[];
                    UltraGridBand toBand = GridBand;

                    // German: Keine Daten in Grid
                    if ((fromRowCorrelations != null) && (fromRowCorrelations.Length > 0))
                    {
                        // German: Alle Zeilen
                        foreach (UltraGridRow row in toBand.GetRowEnumerator(GridRowType.DataRow))
                        {
                            if ( null != row.Cells )
                            {
                                correlation[] cellCorrelations = row.Cells[this.correlationkey].Value as correlation[];
                                // German: Correlierte Stelle finden und scrollen
                                if (IsCorrelatedRow(fromRowCorrelations, cellCorrelations))
                                {
                                    // The designer limits the grid to one row scroll region, so
                                    // region 0 is the only one. Scanning stops at the first
                                    // correlated row.
                                    ultraGrid1.DisplayLayout.RowScrollRegions[0].FirstRow = row;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        public void OnAutoScrollCard(UltraGridRow firstVisibleRow)
        {
            UltraGridBand toBand = GridBand;
            // The card-view counterpart of OnAutoScrollRow. No length check is made, so an empty
            // upstream array makes the first row with any correlation array the first visible
            // card.
            if ( null != firstVisibleRow.Cells )
            {
                correlation[] fromRowCorrelations = firstVisibleRow.Cells[this.correlationkey].Value as correlation[];

                // Copied from above
                foreach (UltraGridRow row in toBand.GetRowEnumerator(GridRowType.DataRow))
                {
                    if ( null != row.Cells )
                    {
                        correlation[] cellCorrelations = row.Cells[this.correlationkey].Value as correlation[];
                        if (IsCorrelatedRow(fromRowCorrelations, cellCorrelations))
                        {
                            ultraGrid1.Rows.FirstVisibleCardRow = row;
                            break;
                        }
                    }
                }
            }
        } 

        /// <summary>
        /// German: Alle auswaehlen
        /// </summary>
        public void SelectAllRows()
        {
            // BeginUpdate and EndUpdate bracket the loop so that the grid repaints once instead of
            // once per selected row.
            ultraGrid1.BeginUpdate();
            SelectAllRows(ultraGrid1.Rows);
            ultraGrid1.EndUpdate();
        }
        #endregion

        private void SelectAllRows(RowsCollection rowsCollection)
        {
            foreach (UltraGridRow row in rowsCollection)
            {
                // Group-by rows are opened only one level. Their child rows are selected rather
                // than the group rows themselves, and a nested group row among those children is
                // selected as a row.
                UltraGridGroupByRow groupByRow = row as UltraGridGroupByRow;
                if (groupByRow != null)
                {
                    foreach (UltraGridRow r in groupByRow.Rows)
                    {
                        r.Selected = true;
                    }
                    continue;
                }

                row.Selected = true;
            }
        }

        #region Status report methods...
        /// <summary>
        /// Report changed column positions
        /// </summary>
        /// <param name="e"></param>
        public void OnAfterColPosChanged(AfterColPosChangedEventArgs e)
        {
            // Dispatches on the kind of change. Moves, hides and resizes are copied onto band 0 by
            // column key, and any other PosChanged value is ignored. The arguments may come from
            // another grid, which is how layouts are kept in sync.
            if (e.PosChanged == PosChanged.Moved)
            {
                OnColumnPositionMoved(e);
            }
            else if (e.PosChanged == PosChanged.HiddenStateChanged)
            {
                OnColumnHiddenStateChanged(e);
            }
            else if (e.PosChanged == PosChanged.Sized)
            {
                OnColumnResized(e);
            }
        }
        #endregion

        #region UI
        public MemoryStream SaveLayout()
        {
            // The stream is returned positioned after the saved layout and is owned by the caller.
            // LoadLayout rewinds it before reading, so the same stream can be passed straight
            // back.
            MemoryStream pstream = new MemoryStream();
            ultraGrid1.DisplayLayout.Save(pstream);
            return pstream;
        }

        public void LoadLayout(MemoryStream stream)
        {
            if (stream != null)
            {
                // Rewinding is needed because a stream just written by SaveLayout is positioned at
                // its end. A null stream is ignored.
                stream.Position = 0;
                ultraGrid1.DisplayLayout.Load(stream);
            }
        }

        public void BeginUpdate()
        {
            // Every call must be matched by EndUpdate, or the grid stays without repainting.
            this.ultraGrid1.BeginUpdate();
        }

        public void EndUpdate()
        {
            this.ultraGrid1.EndUpdate();
        }
        #endregion

        //-------------------------------------------------------------------------------------------------
        #region Setup...
        private void InitializeEventSubscriptions()
        {
            // These handlers are added after the designer's, so ultraGrid1_AfterSortChange has
            // already adjusted the sort indicators and column tags before AfterSortChange is
            // raised to the owner.
            this.ultraGrid1.AfterSortChange += new Infragistics.Win.UltraWinGrid.BandEventHandler(this.ultraGrid_AfterSortChange);
            this.ultraGrid1.AfterRowRegionScroll += new RowScrollRegionEventHandler(this.ultraGrid_AfterRowRegionScroll);
            this.ultraGrid1.AfterCardsScroll += new AfterCardsScrollEventHandler(this.ultraGrid_AfterCardsScroll);
            this.ultraGrid1.AfterColPosChanged += new AfterColPosChangedEventHandler(this.ultraGrid1_AfterColPosChanged);
        }

        private Image GetImage(string imageName)
        {
            return ImageManager.GetImage(imageName);
        }

        private void InitializeButtonImage()
        {
            // Images are looked up by file name through ImageManager and assigned to the two
            // context menu items.
            selectAllMenuItem.Image = this.GetImage(selectAllIcon);
            copyMenuItem.Image = this.GetImage(copyIcon);
        }

        private void CreateAppearance()
        {
            highlightAppearance = new Infragistics.Win.Appearance();
            // Only the background is set for highlighting, so cell fore colours from
            // field-difference colouring stay visible on highlighted rows.
            highlightAppearance.BackColor = Color.LightGoldenrodYellow;

            defaultAppearance = new Infragistics.Win.Appearance();
            defaultAppearance.BackColor = SystemColors.Window;
            defaultAppearance.BorderColor = Color.Silver;

            // The unchanged-field colour is a fixed ARGB value assigned here alongside the two
            // shared appearances.
            noChangeColor = Color.FromArgb(0, 78, 152);
        }
        #endregion

        //-------------------------------------------------------------------------
        #region Auxiliary methods...
        private bool IsCorrelatedRow(correlation[] selectedCorrelations, correlation[] targetCorrelations)
        {
            // Two rows correlate when every entry of the shorter array has an entry in the longer
            // one with the same channel_id and index. On equal lengths selectedCorrelations is the
            // one checked. E.g. {(A,1)} against {(A,1),(B,4)} matches, and {(A,1),(A,2)} against
            // {(A,1),(C,3)} does not. An empty array on either side matches anything. A row with
            // no correlation array (null on either side) correlates with nothing.
            if (selectedCorrelations == null || targetCorrelations == null)
            {
                return false;
            }
            bool isMatched = true;

            // INTENT: construct small set and large set
            correlation[] smallSet = selectedCorrelations;
            correlation[] largeSet = targetCorrelations;
            if ( selectedCorrelations.Length > targetCorrelations.Length )
            {
                smallSet = targetCorrelations;
                largeSet = selectedCorrelations;
            }

            foreach (correlation item in smallSet )
            {
                if (!MatchCorrelation(item, largeSet))
                {
                    isMatched = false;
                    break;
                }
            }

            return isMatched;
        }

        private bool MatchCorrelation(correlation sourceCorrelation, correlation[] targetCorrelations)
        {
            bool isMatched = false;

            foreach (correlation item in targetCorrelations)
            {
                // Result is true if any entry has an equal channel_id and the same index. The scan
                // goes on after a match, but the result stays true.
                if (item.channel_id.Equals(sourceCorrelation.channel_id) &&
                    item.index == sourceCorrelation.index)
                {
                    isMatched = true;
                }
            }

            return isMatched;
        }

        private void HideColumn( UltraGridColumn column )
        {
            // Besides hiding the column, it is removed from the column chooser and stays hidden
            // when grouping, so the user cannot bring it back.
            column.Hidden = true;
            column.ExcludeFromColumnChooser = ExcludeFromColumnChooser.True;
            column.HiddenWhenGroupBy = DefaultableBoolean.True;
        }
        #endregion

        #region Highlight, Color...
        /// <summary>
        /// Colors the output cells by comparing them with the correlated input cells
        /// </summary>
        /// <param name="inputRowCells"></param>
        /// <param name="outputRowCells"></param>
        /// <param name="inputColumnCollection"></param>
        private void HighlightCorrelatedField(CellsCollection inputRowCells, CellsCollection outputRowCells, ColumnsCollection inputColumnCollection)
        {
            string columnKey = string.Empty;
            // INTENT: Compare values row by row and cell by cell
            foreach (UltraGridCell outputCell in outputRowCells)
            {
                // Keys are trimmed before the lookup, so an output key with stray spaces still
                // finds the upstream column of the trimmed name.
                columnKey = outputCell.Column.Key.Trim();

                // set the cell appearance for different purposes
                if (inputColumnCollection.Exists(columnKey))
                {
                    // Values are compared as strings. For example, upstream 10 and output "10" are
                    // unchanged, while upstream "10" and output "10.0" are shown as changed.
                    if (inputRowCells[columnKey].Value.ToString() != outputCell.Value.ToString())
                    {
                        outputCell.Appearance.ForeColor = changedColor;
                    }
                    else
                    {
                        outputCell.Appearance.ForeColor = noChangeColor;
                    }

                }
                else
                {
                    // Added column
                    outputCell.Appearance.ForeColor = appendedColor;
                }
            }
        }

        /// <summary>
        /// German: No entsprechende Zeile auf dem oberen Niveau
        /// </summary>
        /// <param name="outputRowCells"></param>
        private void HighlightNewRecord(CellsCollection outputRowCells)
        {
            // Used when no upstream row correlates: every cell gets the appended colour, whatever
            // its value.
            foreach (UltraGridCell outputCell in outputRowCells)
            {
                outputCell.Appearance.ForeColor = appendedColor;
            }
        }

        private void SetCellForeColor(Color foreColor)
        {
            // Only band-0 data rows are coloured; group-by rows and child bands are left as they
            // are.
            foreach (UltraGridRow row in this.ultraGrid1.DisplayLayout.Bands[0].GetRowEnumerator(GridRowType.DataRow))
            {
                CellsCollection cells = row.Cells;
                if (null != cells)
                {
                    foreach (UltraGridCell cell in cells)
                    {
                        cell.Appearance.ForeColor = foreColor;
                    }
                }
            }
        }
        #endregion

        #region Change status monitor...
        /// <summary>
        /// Report column resized
        /// </summary>
        /// <param name="e"></param>
        private void OnColumnResized(AfterColPosChangedEventArgs e)
        {
            // Each reported header is matched by key against band 0, and its width is copied onto
            // the matching column.
            ColumnsCollection columns = this.ultraGrid1.DisplayLayout.Bands[0].Columns;
            for (int i = 0; i < e.ColumnHeaders.Length; i++)
            {
                UltraGridColumn updatedColumn = e.ColumnHeaders[i].Column;
                foreach (UltraGridColumn column in columns)
                {
                    if (column.Key.Equals(updatedColumn.Key))
                    {
                        column.Width = updatedColumn.Width;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Report column position change
        /// </summary>
        /// <param name="e"></param>
        private void OnColumnPositionMoved(AfterColPosChangedEventArgs e)
        {
            ColumnsCollection columns = this.ultraGrid1.DisplayLayout.Bands[0].Columns;
            for (int i = 0; i < e.ColumnHeaders.Length; i++)
            {
                Infragistics.Win.UltraWinGrid.ColumnHeader columnHeader = e.ColumnHeaders[i];
                string key = columnHeader.Column.Key;
                // The position is taken from the reported header itself, so this grid ends up with
                // the same visible position as the grid that raised the event.
                int visiblePos = columnHeader.VisiblePosition;

                foreach (UltraGridColumn column in columns)
                {
                    if (column.Key.Equals(key))
                    {
                        column.Header.VisiblePosition = visiblePos;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Report column hidden state changed
        /// </summary>
        /// <param name="e"></param>
        private void OnColumnHiddenStateChanged(AfterColPosChangedEventArgs e)
        {
            ColumnsCollection columns = this.ultraGrid1.DisplayLayout.Bands[0].Columns;
            for (int i = 0; i < e.ColumnHeaders.Length; i++)
            {
                UltraGridColumn updatedColumn = e.ColumnHeaders[i].Column;
                foreach (UltraGridColumn column in columns)
                {
                    if (column.Key.Equals(updatedColumn.Key))
                    {
                        // The hidden state is copied onto the column with the same key, whether
                        // the column was shown or hidden in the source grid.
                        column.Hidden = updatedColumn.Hidden;
                        break;
                    }
                }
            }

        }
        #endregion

        #region Event triggers...
        private void ultraGrid1_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Runs whenever the grid builds its layout, for example on a new DataSource. The
            // overrides set here come after the ones in InitializeComponent, such as SortMulti and
            // RowSelectors false.
            UltraGridLayout layout = e.Layout;

            // Header clicks sort by a single column
            layout.Override.HeaderClickAction = HeaderClickAction.SortSingle;

            // GridUI Configuration - FILTER MENU
            layout.Override.AllowRowFiltering = DefaultableBoolean.True;
            layout.Override.FilterUIType = FilterUIType.Default;

            // Column chooser button in the row selector header
            layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ColumnChooserButton;
            layout.Override.RowSelectors = DefaultableBoolean.True;

            // INTENT: Init bands text
            BandsCollection bandsCollection = layout.Bands;
            // Band 0 is skipped: its header is hidden at the end. Child bands get centred, visible
            // headers.
            for (int i = 1; i < bandsCollection.Count; i++)
            {
                bandsCollection[i].HeaderVisible = true;
                bandsCollection[i].Header.Appearance.TextHAlign = HAlign.Center;

                // INTENT: So band header text is always limited to data set name
                DataSet dataSet = ultraGrid1.DataSource as DataSet;
                if (dataSet != null && bandsCollection.Count == dataSet.Tables.Count)
                {
                    string headerText = dataSet.Tables[i].TableName;
                    // Captions are set only when the band count equals the table count, so band i
                    // lines up with table i. The text after the last '-' is kept: "Orders-Lines"
                    // becomes "Lines", while "-Lines" keeps the whole name because a '-' at index
                    // 0 is not cut.
                    int lastIndex = headerText.LastIndexOfAny(new char[]{'-'});
                    string trimmedText = lastIndex > 0 ? headerText.Substring(lastIndex+1) : headerText;

                    bandsCollection[i].Header.Caption = trimmedText;
                }
            }

            // The root band's header is hidden; the grid caption from GridTitle labels it instead.
            layout.Bands[0].HeaderVisible = false;
        }

        private void selectAllMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item selects nothing itself; it only raises SelectAllDelegate, and the
            // owner decides which grids to select, for example through SelectAllRows.
            if (this.SelectAllDelegate != null)
            {
                this.SelectAllDelegate(this, e);
            }
        }

        private void copyMenuItem_Click(object sender, EventArgs e)
        {
            // Copy works on the current selection because the designer allows multi-cell Copy
            // operations.
            ultraGrid1.PerformAction(UltraGridAction.Copy);
        }
        #endregion

        //-------------------------------------------------------------------------
        #region ultraGrid_ events...
        private void ultraGrid_AfterSortChange(object sender, Infragistics.Win.UltraWinGrid.BandEventArgs e)
        {
            // The grid's band arguments are not passed on; subscribers receive only this control
            // as sender.
            if (this.AfterSortChange != null)
            {
                this.AfterSortChange(this, new EventArgs());
            }
        }

        private void ultraGrid_AfterRowRegionScroll(object sender, Infragistics.Win.UltraWinGrid.RowScrollRegionEventArgs e)
        {
            if (this.AfterRowRegionScroll != null)
            {
                this.AfterRowRegionScroll(this, e);
            }
        }

        private void ultraGrid_AfterCardsScroll(object sender, AfterCardsScrollEventArgs e)
        {
            if (this.AfterCardsScroll != null)
            {
                this.AfterCardsScroll(this, e);
            }
        }

        private void ultraGrid1_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
        {
            if (this.AfterColPosChanged != null)
            {
                this.AfterColPosChanged(this, e);
            }
        }

        private void ultraGrid1_BeforeColumnChooserDisplayed(object sender, BeforeColumnChooserDisplayedEventArgs e)
        {
            // Sets the dialog's title from resources and pads it before it opens.
            e.Dialog.Text = Resources.SelectFieldString;
            e.Dialog.Padding = new Padding(5);
            e.Dialog.ColumnChooserControl.DisplayLayout.Appearance.BackColor = SystemColors.Window;
        }

        private void ultraGrid1_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            foreach (UltraGridCell cell in e.Row.Cells)
            {
                // Only columns whose data type is items get the list icon; other cells keep their
                // plain value.
                if (cell.Column.DataType == typeof(items))
                {
                    SetImage(cell, cell.Column.Key);
                }
            }
        }

        private void SetImage(UltraGridCell aCell, string columnName)
        {
            // InitializeRow passes the cell's own key, so this comparison matches and the icon is
            // set.
            if (aCell.Column.Key.CompareTo(columnName) == 0)
            {
                aCell.Appearance.Image = ImageManager.GetImage(InspectionGridControl.typeListIcon);
            }
        }

        private void ultraGrid1_AfterCellActivate(object sender, EventArgs e)
        {
            // INTENT: Existing bug in InitializeRow event
            if (addingNewRow == true)
            {
                // Returns when the activation was caused by the AddNew and Activate calls below.
                return;
            }

            // get the underlying cell
            UltraGridCell uGridCell = this.ultraGrid1.ActiveCell;

            // Work-around: Check if destined cell is valid and addrow
            if (uGridCell.Column.DataType != typeof(items))
            {
                // Only items-typed cells are put into edit mode; any other activated cell is left
                // as it is.
                return;
            }
            else if (uGridCell.Row.IsAddRow)
            {
                // On the template add-row, a real row is added first and the cell activated again.
                // The flag is raised around that work so the nested AfterCellActivate it causes
                // returns at once.
                addingNewRow = true;
                uGridCell.Band.AddNew();
                uGridCell.Activate();
                addingNewRow = false;
            }

            // INTENT: This will enter into editing the clicked cell
            ultraGrid1.PerformAction(UltraGridAction.EnterEditMode);
        }

        /// <summary>
        /// Auto-col-sorting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGrid1_AfterSortChange(object sender, BandEventArgs e)
        {
            // INTENT: Ensure that normalized column only has two sort states; Ascending, and No Sort
            for (int i = 0; i < e.Band.SortedColumns.Count; )
            {
                // Assume copied tag reset
                bool reused = true;
                // INTENT: Restore previous attribute value to 'tag', according to sort status
                if ( e.Band.SortedColumns[i].Tag != null )
                {
                    // INTENT: check if the clicked column is the normalized row
                    SortIndicator tag = (SortIndicator)e.Band.SortedColumns[i].Tag;
                    // INTENT: Check if 'tag' has been reset
                    if (tag != e.Band.SortedColumns[i].SortIndicator)
                    {
                        // Reset
                        if (tag == SortIndicator.Descending)
                        {
                            // Reset descending state
                            e.Band.SortedColumns[i].Tag = SortIndicator.None;
                            // A column whose stored tag is Descending and whose indicator now
                            // differs is cleared. Clicks therefore cycle Ascending, Descending, no
                            // sort, instead of going back to Ascending.
                            e.Band.SortedColumns[i].SortIndicator = SortIndicator.None;
                            // INTENT: prepare for next sorting
                            reused = false;

                            // Force Ascending state
                            if ( !e.Band.SortedColumns.Exists(sortColumnKey) )
                            {
                                if ( e.Band.Columns.Exists(sortColumnKey) )
                                {
                                    // After a column is cleared, the auto-sort column is added
                                    // ascending, or switched to ascending if it is already sorted,
                                    // so the view falls back to the upstream order written by
                                    // AutoSyn.
                                    e.Band.SortedColumns.Add(sortColumnKey, false);
                                }
                            }
                            else
                            {
                                e.Band.SortedColumns[sortColumnKey].SortIndicator = SortIndicator.Ascending;
                            }
                        }
                    }
                }

                // i advances only when nothing was cleared, since a cleared column may leave
                // SortedColumns and shift the next column into slot i. If it stays in the
                // collection, the next pass sees tag and indicator both None and moves on.
                if ( reused )
                {
                    i++;
                }
            }

            // INTENT: Restore current attribute value to 'tag'
            foreach (UltraGridColumn column in e.Band.Columns)
            {
                // Every column's tag records its indicator after this change, so the next sort
                // change can tell which column has just left Descending.
                column.Tag = column.SortIndicator;
            }
        }
        #endregion

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Designer-created controls. infoLabel and ultraGrid1 share the control area and are
        /// switched by ShowGrid and ShowEmptyGrid.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1;
        private System.Windows.Forms.Label infoLabel;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem selectAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyMenuItem;

        /// <summary>
        /// Designer setup: card settings, appearances, one row and one column scroll region, the
        /// context menu, and the handlers that run before those added in
        /// InitializeEventSubscriptions.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectionGridControl));
            this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.selectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.infoLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraGrid1
            // 
            this.ultraGrid1.ContextMenuStrip = this.contextMenuStrip1;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ultraGrid1.DisplayLayout.Appearance = appearance1;
            ultraGridBand1.CardSettings.LabelWidth = 120;
            ultraGridBand1.CardSettings.MaxCardAreaRows = 1;
            ultraGridBand1.CardSettings.ShowCaption = false;
            ultraGridBand1.CardSettings.Width = 140;
            this.ultraGrid1.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.ultraGrid1.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Etched;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGrid1.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGrid1.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.ultraGrid1.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Etched;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGrid1.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.ultraGrid1.DisplayLayout.MaxColScrollRegions = 1;
            this.ultraGrid1.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraGrid1.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ultraGrid1.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.ultraGrid1.DisplayLayout.Override.AllowMultiCellOperations = ((Infragistics.Win.UltraWinGrid.AllowMultiCellOperation)((Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.Copy | Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.SetActiveCell)));
            this.ultraGrid1.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGrid1.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.ultraGrid1.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ultraGrid1.DisplayLayout.Override.CellAppearance = appearance8;
            this.ultraGrid1.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ultraGrid1.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGrid1.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            this.ultraGrid1.DisplayLayout.Override.GroupByRowInitialExpansionState = Infragistics.Win.UltraWinGrid.GroupByRowInitialExpansionState.Expanded;
            resources.ApplyResources(appearance10, "appearance10");
            this.ultraGrid1.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.ultraGrid1.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGrid1.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsVista;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.ultraGrid1.DisplayLayout.Override.RowAppearance = appearance11;
            this.ultraGrid1.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid1.DisplayLayout.Override.SelectTypeGroupByRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGrid1.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ultraGrid1.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.ultraGrid1.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ultraGrid1.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            resources.ApplyResources(this.ultraGrid1, "ultraGrid1");
            this.ultraGrid1.Name = "ultraGrid1";
            this.ultraGrid1.AfterCellActivate += new System.EventHandler(this.ultraGrid1_AfterCellActivate);
            this.ultraGrid1.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ultraGrid1_InitializeLayout);
            this.ultraGrid1.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.ultraGrid1_InitializeRow);
            this.ultraGrid1.AfterSortChange += new Infragistics.Win.UltraWinGrid.BandEventHandler(this.ultraGrid1_AfterSortChange);
            this.ultraGrid1.BeforeColumnChooserDisplayed += new Infragistics.Win.UltraWinGrid.BeforeColumnChooserDisplayedEventHandler(this.ultraGrid1_BeforeColumnChooserDisplayed);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllMenuItem,
            this.copyMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // selectAllMenuItem
            // 
            this.selectAllMenuItem.Name = "selectAllMenuItem";
            resources.ApplyResources(this.selectAllMenuItem, "selectAllMenuItem");
            this.selectAllMenuItem.Click += new System.EventHandler(this.selectAllMenuItem_Click);
            // 
            // copyMenuItem
            // 
            this.copyMenuItem.Name = "copyMenuItem";
            resources.ApplyResources(this.copyMenuItem, "copyMenuItem");
            this.copyMenuItem.Click += new System.EventHandler(this.copyMenuItem_Click);
            // 
            // infoLabel
            // 
            this.infoLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.infoLabel, "infoLabel");
            this.infoLabel.Name = "infoLabel";
            // 
            // InspectionGridControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.ultraGrid1);
            this.Name = "InspectionGridControl";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        public ISelectionStrategy GetSelectionStrategy(ISelectableItem item)
        {
            ISelectionStrategy strategyToReturn = null;

            // Rows get the stored InspectionSelectionStrategy; any other selectable item, such as
            // a cell or header, gets null.
            if (item is UltraGridRow)
            {
                strategyToReturn = this.rowSelectionStrategy;
            }

            return strategyToReturn;
        }

        protected override void Dispose(bool disposing)
        {
            // The components container holds the designer components, such as the context menu
            // strip, and is disposed only on an explicit dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
