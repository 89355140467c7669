// Stand-in for the Infragistics library: grid built on a DataGridView (bands, columns, rows and cells over the bound list), and the grid combo built on a ComboBox;
// also the grid's selection strategies, scroll region, column chooser (a CheckedListBox) and layout saved as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.IO;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;

namespace Infragistics.Win.UltraWinScrollBar
{
    public class ScrollBarLook
    {
        public Appearance Appearance { get; set; }
    }
}

namespace Infragistics.Win
{
    /// <summary>A control whose items are selected through selection strategies (the grid).</summary>
    public interface ISelectionManager { }

    /// <summary>Handles the mouse on a selectable item; the grid hands it the mouse-up on a row.</summary>
    public interface ISelectionStrategy
    {
        /// <summary>
        /// In this stub a strategy gets the mouse-up only, and the grid calls no other member. The
        /// library's ISelectionStrategy also has mouse-down, mouse-move and drag members.
        /// </summary>
        bool OnMouseUp(ISelectableItem item, ref MouseMessageInfo msginfo);
    }

    /// <summary>Chooses the selection strategy for an item (null: the control's own).</summary>
    public interface ISelectionStrategyFilter
    {
        ISelectionStrategy GetSelectionStrategy(ISelectableItem item);
    }

    /// <summary>The mouse message given to a selection strategy: the button and where it was.</summary>
    public struct MouseMessageInfo
    {
        internal MouseMessageInfo(MouseButtons button, Point location) { Button = button; Location = location; }

        internal readonly MouseButtons Button;
        internal readonly Point Location;
    }

    /// <summary>Selection of several items (Ctrl adds one, Shift a range), done by the manager's view on mouse down;
    /// a mouse-up with the left button on a row of the manager ends it, and is reported as handled when the row is selected.</summary>
    public class SelectionStrategyExtended : ISelectionStrategy
    {
        private readonly ISelectionManager manager;

        public SelectionStrategyExtended(ISelectionManager manager) { this.manager = manager; }

        public virtual bool OnMouseUp(ISelectableItem item, ref MouseMessageInfo msginfo)
        {
            UltraGridRow row = item as UltraGridRow;
            return msginfo.Button == MouseButtons.Left && row != null && ReferenceEquals(row.Grid, manager) && row.Selected;
        }
    }
}

namespace Infragistics.Win.UltraWinGrid
{
    public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }
    public enum ColumnStyle { Default, Edit, CheckBox, DropDown, DropDownList }
    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
    public enum AllowAddNew { Default, No, Yes }
    public enum AllowColMoving { Default, NotAllowed, WithinBand }
    public enum AllowColSwapping { Default, NotAllowed, WithinBand }
    public enum AllowGroupMoving { Default, NotAllowed, WithinGroup }
    public enum AllowGroupSwapping { Default, NotAllowed, WithinGroup }
    public enum CellClickAction { Default, Edit, EditAndSelectText, CellSelect, RowSelect }
    public enum TabNavigation { NextCell, NextControl, NextControlOnLastCell }
    public enum ViewStyle { SingleBand, MultiBand }
    public enum TipStyle { Default, Show, Hide }
    public enum UltraComboStyle { DropDown, DropDownList }
    public enum SortIndicator { None, Ascending, Descending, Disabled }
    public enum HeaderClickAction { Default, Select, SortSingle, SortMulti }
    public enum ScrollBounds { ScrollToLastItem, ScrollToFill }
    public enum ScrollStyle { Deferred, Immediate }
    public enum UltraGridAction { Copy, EnterEditMode }
    [Flags] public enum AllowMultiCellOperation { Default = 0, Copy = 1, SetActiveCell = 2 }
    public enum ColumnAutoSizeMode { Default, AllRowsInBand }
    public enum RowSizing { Default, AutoFree }
    public enum SelectType { Default, None, Single, Extended }
    public enum PosChanged { Moved, Sized, HiddenStateChanged }
    public enum GridRowType { DataRow }
    public enum ViewStyleBand { Vertical, Horizontal, OutlookGroupBy }
    public enum ExcludeFromColumnChooser { Default, True, False }
    public enum FilterUIType { Default }
    public enum RowSelectorHeaderStyle { Default, ColumnChooserButton }
    public enum GroupByRowInitialExpansionState { Default, Expanded, Collapsed }

    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);
    public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);
    public delegate void CellEventHandler(object sender, CellEventArgs e);
    public delegate void BeforeCellUpdateEventHandler(object sender, BeforeCellUpdateEventArgs e);
    public delegate void BeforeExitEditModeEventHandler(object sender, BeforeExitEditModeEventArgs e);
    public delegate void BandEventHandler(object sender, BandEventArgs e);
    public delegate void BeforeSortChangeEventHandler(object sender, BeforeSortChangeEventArgs e);
    public delegate void DoubleClickCellEventHandler(object sender, DoubleClickCellEventArgs e);
    public delegate void DoubleClickRowEventHandler(object sender, DoubleClickRowEventArgs e);
    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);
    public delegate void RowScrollRegionEventHandler(object sender, RowScrollRegionEventArgs e);
    public delegate void AfterCardsScrollEventHandler(object sender, AfterCardsScrollEventArgs e);
    public delegate void AfterColPosChangedEventHandler(object sender, AfterColPosChangedEventArgs e);
    public delegate void BeforeColumnChooserDisplayedEventHandler(object sender, BeforeColumnChooserDisplayedEventArgs e);

    /// <summary>The rows scrolled (by the user) in a region.</summary>
    public class RowScrollRegionEventArgs : EventArgs
    {
        internal RowScrollRegionEventArgs(RowScrollRegion region) { RowScrollRegion = region; }
        public RowScrollRegion RowScrollRegion { get; private set; }
    }

    /// <summary>The cards scrolled (by the user); Rows gives the first one shown.</summary>
    public class AfterCardsScrollEventArgs : EventArgs
    {
        internal AfterCardsScrollEventArgs(RowsCollection rows) { Rows = rows; }
        public RowsCollection Rows { get; private set; }
    }

    /// <summary>The user moved, resized or hid (or showed) the columns of these headers.</summary>
    public class AfterColPosChangedEventArgs : EventArgs
    {
        internal AfterColPosChangedEventArgs(PosChanged posChanged, ColumnHeader[] headers) { PosChanged = posChanged; ColumnHeaders = headers; }
        public PosChanged PosChanged { get; private set; }
        public ColumnHeader[] ColumnHeaders { get; private set; }
    }

    /// <summary>The column chooser about to be shown.</summary>
    public class BeforeColumnChooserDisplayedEventArgs : EventArgs
    {
        internal BeforeColumnChooserDisplayedEventArgs(ColumnChooserDialog dialog) { Dialog = dialog; }
        public ColumnChooserDialog Dialog { get; private set; }
    }

    public class InitializeLayoutEventArgs : EventArgs
    {
        internal InitializeLayoutEventArgs(UltraGridLayout layout) { Layout = layout; }
        public UltraGridLayout Layout { get; private set; }
    }

    public class InitializeRowEventArgs : EventArgs
    {
        internal InitializeRowEventArgs(UltraGridRow row, bool again) { Row = row; ReInitialize = again; }
        public UltraGridRow Row { get; private set; }
        public bool ReInitialize { get; private set; }
    }

    public class CellEventArgs : EventArgs
    {
        internal CellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; private set; }
    }

    public class DoubleClickCellEventArgs : CellEventArgs
    {
        internal DoubleClickCellEventArgs(UltraGridCell cell) : base(cell) { }
    }

    public class DoubleClickRowEventArgs : EventArgs
    {
        internal DoubleClickRowEventArgs(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; private set; }
    }

    /// <summary>The selection changed; Type is the kind of item selected (UltraGridRow or UltraGridCell).</summary>
    public class AfterSelectChangeEventArgs : EventArgs
    {
        internal AfterSelectChangeEventArgs(Type type) { Type = type; }
        public Type Type { get; private set; }
    }

    /// <summary>A cell value about to be stored; Cancel keeps the old one.</summary>
    public class BeforeCellUpdateEventArgs : CancelEventArgs
    {
        internal BeforeCellUpdateEventArgs(UltraGridCell cell, object newValue) { Cell = cell; NewValue = newValue; }
        public UltraGridCell Cell { get; private set; }
        public object NewValue { get; private set; }
    }

    /// <summary>A cell about to leave edit mode; Cancel keeps it in edit mode.</summary>
    public class BeforeExitEditModeEventArgs : CancelEventArgs
    {
        internal BeforeExitEditModeEventArgs(bool cancelling, bool force) { CancellingEditOperation = cancelling; ForceExit = force; }
        public bool CancellingEditOperation { get; private set; }
        public bool ForceExit { get; private set; }
    }

    public class BandEventArgs : EventArgs
    {
        internal BandEventArgs(UltraGridBand band) { Band = band; }
        public UltraGridBand Band { get; private set; }
    }

    /// <summary>A click on a column header about to sort by SortedColumns; emptying them (or Cancel) leaves the order as it is.</summary>
    public class BeforeSortChangeEventArgs : CancelEventArgs
    {
        internal BeforeSortChangeEventArgs(UltraGridBand band, SortedColumnsCollection columns) { Band = band; SortedColumns = columns; }
        public UltraGridBand Band { get; private set; }
        public SortedColumnsCollection SortedColumns { get; private set; }
    }

    /// <summary>The columns rows are sorted by. A band's own collection follows its columns' sort (the stand-in grid sorts by one
    /// column at a time); clearing it unsorts them. Another collection (the one handed to BeforeSortChange) is a plain list.</summary>
    public class SortedColumnsCollection : IEnumerable<UltraGridColumn>
    {
        internal readonly List<UltraGridColumn> List = new List<UltraGridColumn>();
        private readonly UltraGridBand band;

        public SortedColumnsCollection() { }
        internal SortedColumnsCollection(UltraGridBand band) { this.band = band; }

        public int Count { get { return List.Count; } }
        public UltraGridColumn this[int index] { get { return List[index]; } }

        public UltraGridColumn this[string key]
        {
            get
            {
                UltraGridColumn column = List.FirstOrDefault(c => c.Key == key) ?? List.FirstOrDefault(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
                if (column == null) throw new ArgumentException("No sorted column with the key '" + key + "'.", "key");
                return column;
            }
        }

        public bool Exists(string key) { return List.Any(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase)); }

        public void Clear()
        {
            if (band == null) { List.Clear(); return; }
            foreach (UltraGridColumn c in List.ToList()) c.SortIndicator = SortIndicator.None;
            List.Clear();
        }

        public void Add(UltraGridColumn column) { List.Add(column); }

        /// <summary>Sorts the grid's rows by the column, descending or ascending.</summary>
        public void Add(UltraGridColumn column, bool descending)
        {
            List.Remove(column);
            List.Add(column);
            column.SortIndicator = descending ? SortIndicator.Descending : SortIndicator.Ascending;
        }

        /// <summary>Sorts the grid's rows by the band's column of that key, descending or ascending.</summary>
        public void Add(string key, bool descending)
        {
            if (band == null) throw new InvalidOperationException("Columns are added by key to a band's sorted columns only.");
            Add(band.Columns[key], descending);
        }

        /// <summary>Makes the band's sorted columns follow a column whose sort changed: it alone when sorted, else none of its.</summary>
        internal void Follow(UltraGridColumn column)
        {
            if (band == null) return;
            bool sorted = column.SortIndicator == SortIndicator.Ascending || column.SortIndicator == SortIndicator.Descending;
            foreach (UltraGridColumn c in List.ToList()) if (c != column) c.SetSort(SortIndicator.None);
            List.Clear();
            if (sorted) List.Add(column);
        }

        public IEnumerator<UltraGridColumn> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ColumnHeader
    {
        private readonly UltraGridColumn column;
        private string caption;
        internal int Position = -1;

        internal ColumnHeader(UltraGridColumn column) { this.column = column; }

        public UltraGridColumn Column { get { return column; } }
        public string Caption { get { return caption ?? column.Key; } set { caption = value; column.Push(); } }

        /// <summary>The column's place among the band's columns, hidden ones included (the view's order while it is shown).</summary>
        public int VisiblePosition
        {
            get { return column.View != null && column.View.DataGridView != null ? column.View.DisplayIndex : Position; }
            set { Position = value; column.Push(); }
        }
    }

    /// <summary>A column of a band: key, header, width, visibility, editing, style (check box, drop-down list of a value list) and sort.</summary>
    public class UltraGridColumn
    {
        private bool hidden;
        private int width;
        private ColumnStyle style;
        private ValueList valueList;
        private Activation activation;
        private CellClickAction clickAction;
        private SortIndicator sort;
        private bool locked;
        internal DataGridViewColumn View;
        internal PropertyDescriptor Property;

        public UltraGridColumn(string key) { Key = key; Header = new ColumnHeader(this); CellAppearance = new Appearance(); TabStop = true; }

        /// <summary>
        /// The index and sortIndex arguments are ignored here. In the library they give the
        /// column's index and its place among the sorted columns. The sort indicator is stored
        /// without entering the band's SortedColumns, since Band is still null at this point; it
        /// takes effect when Bind sorts by the first column that carries an indicator.
        /// </summary>
        public UltraGridColumn(string key, int index, object valueList, int sortIndex, SortIndicator sortIndicator, bool hidden) : this(key)
        {
            this.valueList = valueList as ValueList;
            sort = sortIndicator;
            this.hidden = hidden;
        }

        public string Key { get; set; }
        public object Tag { get; set; }
        public UltraGridBand Band { get; internal set; }
        public ExcludeFromColumnChooser ExcludeFromColumnChooser { get; set; }
        public DefaultableBoolean HiddenWhenGroupBy { get; set; }

        /// <summary>The type of the column's values.</summary>
        public Type DataType { get { return Property != null ? Property.PropertyType : typeof(object); } }
        public int Index { get { return Band == null ? -1 : Band.Columns.List.IndexOf(this); } }
        public ColumnHeader Header { get; private set; }
        public Appearance CellAppearance { get; set; }
        /// <summary>
        /// TabStop is kept but never read in this stub, so Tab still stops on the column's cells.
        /// In the library, a column whose TabStop is false is skipped when tabbing.
        /// </summary>
        public bool TabStop { get; set; }
        public bool LockedWidth { get { return locked; } set { locked = value; Push(); } }
        public bool Hidden { get { return hidden; } set { hidden = value; Push(); } }
        public int Width { get { return View != null ? View.Width : width; } set { width = value; Push(); } }
        public ColumnStyle Style { get { return style; } set { style = value; Push(); } }
        public ValueList ValueList { get { return valueList; } set { valueList = value; Push(); } }
        public Activation CellActivation { get { return activation; } set { activation = value; Push(); } }
        public CellClickAction CellClickAction { get { return clickAction; } set { clickAction = value; Push(); } }

        /// <summary>Sorting by this column; setting it sorts the grid's rows (and clears the other columns' sort).</summary>
        public SortIndicator SortIndicator
        {
            get { return sort; }
            set
            {
                sort = value;
                Band?.SortedColumns.Follow(this);
                if (Band != null && Band.Index == 0) Band.Grid?.SortBy(this);
            }
        }

        internal void SetSort(SortIndicator value) { sort = value; }
        internal int WidthSet { get { return width; } }
        internal void KeepWidth() { if (View != null) width = View.Width; }

        internal Type ViewType
        {
            get
            {
                if (style == ColumnStyle.CheckBox || (style == ColumnStyle.Default && valueList == null && Property != null && Property.PropertyType == typeof(bool))) return typeof(DataGridViewCheckBoxColumn);
                // DropDown gets the same DataGridViewComboBoxColumn as DropDownList, which offers
                // only the list's entries. In the library, a DropDown column also lets the user
                // type a value that isn't in the list.
                return style == ColumnStyle.DropDownList || style == ColumnStyle.DropDown || valueList != null ? typeof(DataGridViewComboBoxColumn) : typeof(DataGridViewTextBoxColumn);
            }
        }

        /// <summary>Shows the settings on the grid's column, replacing it by one of the type the style asks for.</summary>
        internal void Push()
        {
            UltraGrid grid = Band?.Grid;
            if (View == null || grid == null) return;
            grid.ShowColumn(this);
        }
    }

    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        internal readonly List<UltraGridColumn> List = new List<UltraGridColumn>();
        private readonly UltraGridBand band;

        internal ColumnsCollection(UltraGridBand band) { this.band = band; }

        public int Count { get { return List.Count; } }
        public UltraGridColumn this[int index] { get { return List[index]; } }

        public UltraGridColumn this[string key]
        {
            get
            {
                UltraGridColumn column = List.FirstOrDefault(c => c.Key == key) ?? List.FirstOrDefault(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
                if (column == null) throw new ArgumentException("No column with the key '" + key + "'.", "key");
                return column;
            }
        }

        public bool Exists(string key) { return List.Any(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase)); }

        public UltraGridColumn Add(string key) { UltraGridColumn c = new UltraGridColumn(key); Add(c); return c; }

        public void AddRange(object[] columns) { foreach (UltraGridColumn c in columns) Add(c); }

        internal void Add(UltraGridColumn column) { column.Band = band; List.Add(column); }

        public IEnumerator<UltraGridColumn> GetEnumerator() { return List.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>Layout of a band's rows as cards; the stand-in grid keeps it and shows rows.</summary>
    public class CardSettings
    {
        public int LabelWidth { get; set; }
        public int MaxCardAreaRows { get; set; }
        public bool ShowCaption { get; set; }
        public int Width { get; set; }
    }

    /// <summary>The caption over a band's rows; the stand-in grid shows the first band's rows only, without one.</summary>
    public class BandHeader
    {
        private Appearance appearance;

        internal BandHeader(UltraGridBand band) { Caption = band.Key; }

        public string Caption { get; set; }
        public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; } }
    }

    /// <summary>The rows' level of a grid: its columns, taken from the bound list's properties (a child band's from a child table).</summary>
    public class UltraGridBand
    {
        private bool headers = true;
        internal UltraGrid Grid;
        internal UltraGridLayout Layout;

        /// <summary>
        /// parentIndex is ignored in this stub. In the library it is the index of the parent band,
        /// -1 for the root band, and child bands here are linked only through SyncChildBands.
        /// </summary>
        public UltraGridBand(string key, int parentIndex)
        {
            Key = key;
            Columns = new ColumnsCollection(this);
            SortedColumns = new SortedColumnsCollection(this);
            CardSettings = new CardSettings();
            Header = new BandHeader(this);
        }

        public string Key { get; private set; }
        public int Index { get { return Layout == null ? 0 : Layout.Bands.List.IndexOf(this); } }
        public ColumnsCollection Columns { get; private set; }
        public SortedColumnsCollection SortedColumns { get; private set; }
        public bool HasSortedColumns { get { return SortedColumns.Count > 0; } }
        public CardSettings CardSettings { get; private set; }
        public BandHeader Header { get; private set; }
        public bool HeaderVisible { get; set; }

        /// <summary>Shows the rows as cards; the stand-in grid keeps showing rows, and reports scrolling as cards scrolling.</summary>
        public bool CardView { get; set; }

        /// <summary>The band's rows in the order shown (a child band's: none, the stand-in grid shows the first band's rows only).</summary>
        public IEnumerable<UltraGridRow> GetRowEnumerator(GridRowType type)
        {
            return Index == 0 && Grid != null ? Grid.Rows.ToList() : new List<UltraGridRow>();
        }

        /// <summary>Adds a new row to the first band's list and returns it.</summary>
        public UltraGridRow AddNew() { return Index == 0 ? Grid?.AddNewRow() : null; }

        public bool ColHeadersVisible
        {
            get { return headers; }
            set { headers = value; if (Grid != null) Grid.View.ColumnHeadersVisible = value; }
        }
    }

    public class BandsCollection : IEnumerable<UltraGridBand>
    {
        internal readonly List<UltraGridBand> List = new List<UltraGridBand>();
        private readonly UltraGridLayout layout;

        internal BandsCollection(UltraGridLayout layout) { this.layout = layout; }

        public int Count { get { return List.Count; } }

        public UltraGridBand this[int index]
        {
            get
            {
                if (index == 0 && List.Count == 0) { Add(new UltraGridBand("Band 0", -1)); made = true; }
                return List[index];
            }
        }

        /// <summary>Adds a band (as the designer does); it takes the place of a first band made empty on demand.</summary>
        public void Add(UltraGridBand band)
        {
            if (made && List.Count == 1 && List[0].Columns.Count == 0) List.Clear();
            made = false;
            band.Grid = layout.Grid;
            band.Layout = layout;
            List.Add(band);
        }

        private bool made;

        public IEnumerator<UltraGridBand> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The GroupBy box's look; the stand-in grid doesn't group.</summary>
    public class GroupByBox
    {
        public Appearance Appearance { get; set; }
        public Appearance BandLabelAppearance { get; set; }
        public Appearance PromptAppearance { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
    }

    /// <summary>The add-new box's look; the stand-in grid shows no add-new box.</summary>
    public class AddNewBox
    {
        public Appearance ButtonAppearance { get; set; }
    }

    /// <summary>Defaults for the bands of a grid: editing, adding, deleting, row selectors, look, header clicks and column width.</summary>
    public class UltraGridOverride
    {
        private readonly UltraGridLayout layout;
        private AllowAddNew addNew;
        private DefaultableBoolean delete, update, selectors;
        private AllowColMoving colMoving;
        private CellClickAction clickAction;
        private HeaderClickAction headerClick;
        private int colWidth;

        internal UltraGridOverride(UltraGridLayout layout) { this.layout = layout; }

        public AllowAddNew AllowAddNew { get { return addNew; } set { addNew = value; layout.Apply(); } }
        public DefaultableBoolean AllowDelete { get { return delete; } set { delete = value; layout.Apply(); } }
        public DefaultableBoolean AllowUpdate { get { return update; } set { update = value; layout.Apply(); } }
        public DefaultableBoolean RowSelectors { get { return selectors; } set { selectors = value; layout.Apply(); } }
        public AllowColMoving AllowColMoving { get { return colMoving; } set { colMoving = value; layout.Apply(); } }
        public CellClickAction CellClickAction { get { return clickAction; } set { clickAction = value; layout.Apply(); } }
        public HeaderClickAction HeaderClickAction { get { return headerClick; } set { headerClick = value; layout.Apply(); } }
        public int DefaultColWidth { get { return colWidth; } set { colWidth = value; layout.Apply(); } }
        /// <summary>
        /// This setting and the three group settings after AllowRowFiltering are kept but never
        /// read here, because this stub neither swaps columns nor groups rows. The library's grid
        /// does both, driven by these settings.
        /// </summary>
        public AllowColSwapping AllowColSwapping { get; set; }
        public DefaultableBoolean AllowGroupBy { get; set; }
        public AllowGroupMoving AllowGroupMoving { get; set; }
        public AllowGroupSwapping AllowGroupSwapping { get; set; }
        public DefaultableBoolean AllowRowFiltering { get; set; }
        public Appearance CellAppearance { get; set; }
        public Appearance RowAppearance { get; set; }
        public Appearance SelectedRowAppearance { get; set; }
        public Appearance ActiveRowAppearance { get; set; }
        /// <summary>
        /// Of the appearances in this class, cell formatting reads only RowAppearance,
        /// CellAppearance, SelectedRowAppearance and ActiveRowAppearance. This one and the header,
        /// card-area, group-by-row and template add-row appearances are kept but never painted,
        /// unlike in the library.
        /// </summary>
        public Appearance ActiveCellAppearance { get; set; }
        public Appearance HeaderAppearance { get; set; }
        public Appearance CardAreaAppearance { get; set; }
        public Appearance GroupByRowAppearance { get; set; }
        public Appearance TemplateAddRowAppearance { get; set; }
        public Appearance TemplateAddRowCellAppearance { get; set; }
        /// <summary>
        /// HeaderStyle, both tip styles, both border styles, CellPadding and the appearances down
        /// to RowSelectorAppearance are kept but not read. The DataGridView keeps its own look for
        /// headers, borders, padding, buttons and row selectors.
        /// </summary>
        public HeaderStyle HeaderStyle { get; set; }
        public TipStyle TipStyleCell { get; set; }
        public TipStyle TipStyleScroll { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public int CellPadding { get; set; }
        public Appearance AddRowCellAppearance { get; set; }
        public Appearance CellButtonAppearance { get; set; }
        public Appearance RowSelectorAppearance { get; set; }
        public AllowMultiCellOperation AllowMultiCellOperations { get; set; }
        /// <summary>
        /// ColumnAutoSizeMode, RowSizing, SelectTypeCell, SelectTypeCol, SelectTypeGroupByRow and
        /// GroupByRowInitialExpansionState are kept but never read here. Selection follows only
        /// SelectTypeRow and CellClickAction, which ApplyLayout turns into MultiSelect and
        /// SelectionMode, and rows never size themselves to their content.
        /// </summary>
        public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }
        public RowSizing RowSizing { get; set; }
        public SelectType SelectTypeCell { get; set; }
        public SelectType SelectTypeCol { get; set; }
        public SelectType SelectTypeRow { get { return selectRow; } set { selectRow = value; layout.Apply(); } }
        private SelectType selectRow;
        public SelectType SelectTypeGroupByRow { get; set; }
        public GroupByRowInitialExpansionState GroupByRowInitialExpansionState { get; set; }

        /// <summary>How rows are filtered: the stand-in grid keeps it (AllowRowFiltering) and doesn't filter.</summary>
        public FilterUIType FilterUIType { get; set; }

        /// <summary>ColumnChooserButton: a click on the corner above the row selectors shows the column chooser.</summary>
        public RowSelectorHeaderStyle RowSelectorHeaderStyle { get { return rowSelectorHeader; } set { rowSelectorHeader = value; layout.Grid?.View.InvalidateCell(-1, -1); } }
        private RowSelectorHeaderStyle rowSelectorHeader;

        /// <summary>Always or WhenUsingCheckEditor: the header of a check box column shows a check box that ticks or clears the column's cells.</summary>
        public HeaderCheckBoxVisibility HeaderCheckBoxVisibility { get { return headerCheckBoxes; } set { headerCheckBoxes = value; layout.Grid?.View.Invalidate(); } }
        private HeaderCheckBoxVisibility headerCheckBoxes;
    }

    /// <summary>The layout of a grid (or of a combo's list): bands, defaults (Override), fitting of columns and look.</summary>
    public class UltraGridLayout
    {
        private const string LayoutHeader = "UltraGridLayout 1";
        private AutoFitStyle autoFit;
        private Appearance appearance;
        internal readonly UltraGrid Grid;

        internal UltraGridLayout(UltraGrid grid)
        {
            Grid = grid;
            Bands = new BandsCollection(this);
            Override = new UltraGridOverride(this);
            GroupByBox = new GroupByBox();
            AddNewBox = new AddNewBox();
            RowScrollRegions = new RowScrollRegionsCollection(grid);
        }

        /// <summary>The look of the whole grid: back colour behind the rows, fore colour of all cells (under the other appearances).</summary>
        public Appearance Appearance
        {
            get { return appearance ?? (Appearance = new Appearance()); }
            set
            {
                if (appearance != null) appearance.Changed -= OnAppearanceChanged;
                appearance = value;
                if (appearance != null) appearance.Changed += OnAppearanceChanged;
                OnAppearanceChanged(this, EventArgs.Empty);
            }
        }

        internal bool HasAppearance { get { return appearance != null; } }

        private void OnAppearanceChanged(object sender, EventArgs e) { Apply(); Grid?.View.Invalidate(); }

        /// <summary>How bands are shown (OutlookGroupBy: with a group-by box); the stand-in grid keeps it and doesn't group.</summary>
        public ViewStyleBand ViewStyleBand { get; set; }

        /// <summary>The one region the rows scroll in.</summary>
        public RowScrollRegionsCollection RowScrollRegions { get; private set; }

        /// <summary>Writes the first band's column order, widths, hidden state and sorting to the stream, as text.</summary>
        public void Save(Stream stream)
        {
            using (StreamWriter writer = new StreamWriter(stream, new System.Text.UTF8Encoding(false), 1024, true))
            {
                writer.WriteLine(LayoutHeader);
                if (Bands.Count == 0) return;
                foreach (UltraGridColumn c in Bands[0].Columns)
                    writer.WriteLine(string.Join("\t", Uri.EscapeDataString(c.Key), c.Header.VisiblePosition, c.Width, c.Hidden, c.SortIndicator));
            }
        }

        /// <summary>Reads back what Save wrote and puts it on the first band's columns of those keys (others are left as they are).</summary>
        public void Load(Stream stream)
        {
            List<string[]> lines = new List<string[]>();
            using (StreamReader reader = new StreamReader(stream, new System.Text.UTF8Encoding(false), false, 1024, true))
            {
                // Only text that Save in this stub wrote can be read back. A layout file written
                // by the library has a different format, so it fails the header check and throws
                // InvalidDataException here, while the library reads it.
                if (reader.ReadLine() != LayoutHeader) throw new InvalidDataException("Not a grid layout.");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 5) throw new InvalidDataException("Bad grid layout line: " + line);
                    lines.Add(parts);
                }
            }
            UltraGridBand band = Bands[0];
            UltraGridColumn sorted = null;
            SortIndicator sort = SortIndicator.None;
            Grid?.BeginCodeChange();
            try
            {
                foreach (string[] parts in lines)
                {
                    string key = Uri.UnescapeDataString(parts[0]);
                    if (!band.Columns.Exists(key)) continue;
                    UltraGridColumn c = band.Columns[key];
                    c.Header.Position = int.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
                    c.Width = int.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
                    c.Hidden = bool.Parse(parts[3]);
                    SortIndicator s = (SortIndicator)Enum.Parse(typeof(SortIndicator), parts[4]);
                    if (s == SortIndicator.Ascending || s == SortIndicator.Descending) { sorted = c; sort = s; }
                }
                Grid?.ApplyPositions();
                if (sorted != null) sorted.SortIndicator = sort;
                else band.SortedColumns.Clear();
            }
            finally { Grid?.EndCodeChange(); }
        }

        public BandsCollection Bands { get; private set; }
        public BandsCollection BandsSerializer { get { return Bands; } }
        public UltraGridOverride Override { get; private set; }
        public GroupByBox GroupByBox { get; private set; }
        public AddNewBox AddNewBox { get; private set; }
        public AutoFitStyle AutoFitStyle { get { return autoFit; } set { autoFit = value; Apply(); } }
        /// <summary>
        /// CaptionAppearance and every property from TabNavigation down to ScrollStyle are kept but
        /// never read in this stub. Tabbing, scroll bars, border and scrolling keep the
        /// DataGridView's own behaviour, and there is never more than one column or row scroll
        /// region, whatever these properties hold.
        /// </summary>
        public Appearance CaptionAppearance { get; set; }
        public DefaultableBoolean CaptionVisible { get; set; }
        public TabNavigation TabNavigation { get; set; }
        public ViewStyle ViewStyle { get; set; }
        public UltraWinScrollBar.ScrollBarLook ScrollBarLook { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }

        internal void Apply() { Grid?.ApplyLayout(); }
    }

    /// <summary>A cell: value through the column's property of the row's list object, its text, look, activation and editor.</summary>
    public class UltraGridCell
    {
        private Appearance appearance;

        internal UltraGridCell(UltraGridRow row, UltraGridColumn column) { Row = row; Column = column; }

        public UltraGridRow Row { get; private set; }
        public UltraGridColumn Column { get; private set; }
        public UltraGridBand Band { get { return Column.Band; } }
        public object Tag { get; set; }
        public Activation Activation { get; set; }
        public bool HasAppearance { get { return appearance != null; } }

        /// <summary>The cell's own look; a change to it repaints the grid.</summary>
        public Appearance Appearance
        {
            get
            {
                if (appearance == null) Appearance = new Appearance();
                return appearance;
            }
            set
            {
                if (appearance != null) appearance.Changed -= OnAppearanceChanged;
                appearance = value;
                if (appearance != null) appearance.Changed += OnAppearanceChanged;
                OnAppearanceChanged(this, EventArgs.Empty);
            }
        }

        private void OnAppearanceChanged(object sender, EventArgs e) { Row.Grid?.View.Invalidate(); }

        /// <summary>Makes this the grid's active cell.</summary>
        public void Activate() { Activated = true; }

        /// <summary>The control that edits this cell: an UltraTextEditor's password character masks the cell.</summary>
        public object EditorComponent { get; set; }

        public object Value
        {
            get { return Column.Property == null || Row.ListObject == null ? null : Column.Property.GetValue(Row.ListObject); }
            set
            {
                if (Column.Property == null) return;
                Column.Property.SetValue(Row.ListObject, value ?? DBNull.Value);
                Row.Grid?.View.InvalidateRow(Row.ViewIndex);
            }
        }

        /// <summary>The text shown, or being typed while the cell is edited.</summary>
        public string Text
        {
            get
            {
                DataGridViewCell cell = ViewCell;
                if (cell != null && cell.IsInEditMode && cell.DataGridView.EditingControl != null) return cell.DataGridView.EditingControl.Text;
                object v = Value;
                return Column.ValueList != null ? Column.ValueList.TextOf(v) : v is DBNull ? "" : Convert.ToString(v);
            }
        }

        public bool Selected
        {
            get { return ViewCell != null && ViewCell.Selected; }
            set { if (ViewCell != null) ViewCell.Selected = value; }
        }

        public bool Activated
        {
            get { return Row.Grid != null && Row.Grid.ActiveCell == this; }
            set { if (Row.Grid != null) Row.Grid.ActiveCell = value ? this : Activated ? null : Row.Grid.ActiveCell; }
        }

        public bool IsInEditMode { get { return ViewCell != null && ViewCell.IsInEditMode; } }

        /// <summary>Ends the editing of this cell with its value unchanged.</summary>
        public void CancelUpdate()
        {
            if (Row.Grid != null && IsInEditMode) Row.Grid.CancelRequested = true;
        }

        internal DataGridViewCell ViewCell
        {
            get
            {
                int r = Row.ViewIndex;
                return r < 0 || Column.View == null || Column.View.DataGridView == null ? null : Column.View.DataGridView.Rows[r].Cells[Column.View.Index];
            }
        }
    }

    public class CellsCollection : IEnumerable<UltraGridCell>
    {
        private readonly UltraGridRow row;
        private readonly Dictionary<UltraGridColumn, UltraGridCell> cells = new Dictionary<UltraGridColumn, UltraGridCell>();

        internal CellsCollection(UltraGridRow row) { this.row = row; }

        public int Count { get { return row.Band.Columns.Count; } }
        public UltraGridCell this[int index] { get { return this[row.Band.Columns[index]]; } }
        public UltraGridCell this[string key] { get { return this[row.Band.Columns[key]]; } }

        public UltraGridCell this[UltraGridColumn column]
        {
            get
            {
                UltraGridCell cell;
                if (!cells.TryGetValue(column, out cell)) cells[column] = cell = new UltraGridCell(row, column);
                return cell;
            }
        }

        public bool Contains(string key) { return row.Band.Columns.Exists(key); }

        internal UltraGridCell Find(UltraGridColumn column)
        {
            UltraGridCell cell;
            return cells.TryGetValue(column, out cell) ? cell : null;
        }

        public IEnumerator<UltraGridCell> GetEnumerator() { return row.Band.Columns.Select(c => this[c]).ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A row: the list object it shows, its cells, look and activation; it keeps them while the grid sorts.</summary>
    public class UltraGridRow : ISelectableItem
    {
        private Appearance appearance;
        internal readonly UltraGrid Grid;
        internal bool Initialized;

        internal UltraGridRow(UltraGrid grid, UltraGridBand band, object listObject)
        {
            Grid = grid;
            Band = band;
            ListObject = listObject;
            Cells = new CellsCollection(this);
        }

        public UltraGridBand Band { get; private set; }
        public object ListObject { get; private set; }
        public CellsCollection Cells { get; private set; }
        public object Tag { get; set; }
        public Activation Activation { get; set; }
        public bool HasAppearance { get { return appearance != null; } }
        public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; Grid?.View.Invalidate(); } }
        public int Index { get { return ViewIndex; } }

        /// <summary>Whether this is the row for adding a new one: the stand-in grid's rows all show list objects.</summary>
        public bool IsAddRow { get { return false; } }

        /// <summary>Makes this the grid's active row.</summary>
        public void Activate() { Activated = true; }

        public bool Activated
        {
            get { return Grid != null && Grid.ActiveRow == this; }
            set { if (Grid != null) Grid.ActiveRow = value ? this : Activated ? null : Grid.ActiveRow; }
        }

        public bool Selected
        {
            get { int i = ViewIndex; return i >= 0 && Grid.View.Rows[i].Selected; }
            set { int i = ViewIndex; if (i >= 0) Grid.View.Rows[i].Selected = value; }
        }

        internal int ViewIndex { get { return Grid == null ? -1 : Grid.IndexOf(this); } }
    }

    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGrid grid;

        internal RowsCollection(UltraGrid grid) { this.grid = grid; }

        public int Count { get { return grid.View.Rows.Count - (grid.View.AllowUserToAddRows ? 1 : 0); } }
        public UltraGridRow this[int index] { get { return grid.RowAt(index); } }

        /// <summary>The first card shown, in card view (the stand-in grid shows rows: the first row shown); setting it scrolls to it.</summary>
        public UltraGridRow FirstVisibleCardRow
        {
            get { return grid.ActiveRowScrollRegion.FirstRow; }
            set { grid.ActiveRowScrollRegion.FirstRow = value; }
        }

        /// <summary>Expands the rows (and with recursive their descendants); the stand-in grid shows all rows expanded already.</summary>
        public void ExpandAll(bool recursive) { }

        public IEnumerator<UltraGridRow> GetEnumerator() { return Enumerable.Range(0, Count).Select(i => this[i]).ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A row heading a group of rows, in group-by view; the stand-in grid doesn't group, so shows none.</summary>
    public class UltraGridGroupByRow : UltraGridRow
    {
        internal UltraGridGroupByRow(UltraGrid grid, UltraGridBand band) : base(grid, band, null) { Rows = new RowsCollection(grid); }

        public RowsCollection Rows { get; private set; }
    }

    /// <summary>A row shown in a scroll region.</summary>
    public class VisibleRow
    {
        internal VisibleRow(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; private set; }
    }

    /// <summary>The rows shown in a scroll region, from the top.</summary>
    public class VisibleRowsCollection : IEnumerable<VisibleRow>
    {
        private readonly List<VisibleRow> list;

        internal VisibleRowsCollection(IEnumerable<UltraGridRow> rows) { list = rows.Where(r => r != null).Select(r => new VisibleRow(r)).ToList(); }

        public int Count { get { return list.Count; } }
        public VisibleRow this[int index] { get { return list[index]; } }

        public IEnumerator<VisibleRow> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The area the rows scroll in: the grid's view.</summary>
    public class RowScrollRegion
    {
        private readonly UltraGrid grid;

        internal RowScrollRegion(UltraGrid grid) { this.grid = grid; }

        /// <summary>The top row shown (the first row while none is shown yet); setting it scrolls the row to the top.</summary>
        public UltraGridRow FirstRow
        {
            get
            {
                if (grid == null) return null;
                int first = grid.View.FirstDisplayedScrollingRowIndex;
                return grid.RowAt(first >= 0 ? first : 0);
            }
            set { grid?.ScrollTo(value); }
        }

        /// <summary>The rows shown, the partly shown last one included.</summary>
        public VisibleRowsCollection VisibleRows
        {
            get
            {
                if (grid == null) return new VisibleRowsCollection(new UltraGridRow[0]);
                DataGridView view = grid.View;
                int first = view.FirstDisplayedScrollingRowIndex;
                int count = first < 0 ? 0 : Math.Min(view.DisplayedRowCount(true), view.Rows.Count - first);
                return new VisibleRowsCollection(Enumerable.Range(first, Math.Max(0, count)).Select(i => grid.RowAt(i)));
            }
        }
    }

    public class RowScrollRegionsCollection
    {
        private readonly RowScrollRegion region;

        internal RowScrollRegionsCollection(UltraGrid grid) { region = new RowScrollRegion(grid); }

        /// <summary>
        /// The count is fixed at 1 and any index but 0 throws. In the library a grid can be split
        /// into several row scroll regions, up to MaxRowScrollRegions, each scrolling on its own.
        /// </summary>
        public int Count { get { return 1; } }
        public RowScrollRegion this[int index] { get { if (index != 0) throw new ArgumentOutOfRangeException("index"); return region; } }
    }

    /// <summary>Lists the first band's columns (but those excluded) with a check box each: unchecking one hides it, checking shows it.</summary>
    public class UltraGridColumnChooser : Control
    {
        private readonly CheckedListBox list = new CheckedListBox();
        private readonly List<UltraGridColumn> columns = new List<UltraGridColumn>();
        private readonly UltraGrid grid;
        private bool filling;

        internal UltraGridColumnChooser(UltraGrid grid)
        {
            this.grid = grid;
            DisplayLayout = new UltraGridLayout(null);
            DisplayLayout.Appearance = new Appearance();
            list.Dock = DockStyle.Fill;
            list.CheckOnClick = true;
            list.IntegralHeight = false;
            list.ItemCheck += OnItemCheck;
            Controls.Add(list);
        }

        /// <summary>The look of the list (its back and fore colour).</summary>
        public UltraGridLayout DisplayLayout { get; private set; }

        internal void Fill()
        {
            filling = true;
            try
            {
                list.Items.Clear();
                columns.Clear();
                DisplayLayout.Appearance.ApplyTo(list);
                foreach (UltraGridColumn c in grid.DisplayLayout.Bands[0].Columns.OrderBy(c => c.Header.VisiblePosition))
                {
                    if (c.ExcludeFromColumnChooser == ExcludeFromColumnChooser.True) continue;
                    columns.Add(c);
                    list.Items.Add(c.Header.Caption, !c.Hidden);
                }
            }
            finally { filling = false; }
        }

        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (filling || e.Index < 0 || e.Index >= columns.Count) return;
            grid.SetHiddenByUser(columns[e.Index], e.NewValue != CheckState.Checked);
        }
    }

    /// <summary>The window showing the column chooser, beside the grid.</summary>
    public class ColumnChooserDialog : Form
    {
        internal ColumnChooserDialog(UltraGrid grid)
        {
            Text = "Column Chooser";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(200, 300);
            ColumnChooserControl = new UltraGridColumnChooser(grid) { Dock = DockStyle.Fill };
            Controls.Add(ColumnChooserControl);
        }

        public UltraGridColumnChooser ColumnChooserControl { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            ColumnChooserControl.Fill();
            base.OnLoad(e);
        }
    }

    public class SelectedRowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly List<UltraGridRow> list;
        private readonly UltraGrid grid;

        internal SelectedRowsCollection(IEnumerable<UltraGridRow> rows, UltraGrid grid = null) { list = rows.ToList(); this.grid = grid; }

        public int Count { get { return list.Count; } }
        public UltraGridRow this[int index] { get { return list[index]; } }

        /// <summary>Unselects all rows of the grid.</summary>
        public void Clear() { grid?.View.ClearSelection(); list.Clear(); }

        /// <summary>Selects the row as well.</summary>
        public void Add(UltraGridRow row) { row.Selected = true; if (!list.Contains(row)) list.Add(row); }

        public IEnumerator<UltraGridRow> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Selected
    {
        internal Selected(SelectedRowsCollection rows) { Rows = rows; }
        public SelectedRowsCollection Rows { get; private set; }
    }

    /// <summary>Compares list objects by reference (rows are kept per object).</summary>
    internal class SameObject : IEqualityComparer<object>
    {
        public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
        public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
    }

    /// <summary>A grid on a DataGridView bound to DataSource (a DataTable, DataView, DataSet's first table, UltraDataSource or list).
    /// Its columns follow the list's properties; binding raises InitializeLayout and InitializeRow, and a row added later raises
    /// InitializeRow once it is first shown or asked for;
    /// editing raises BeforeEnterEditMode, BeforeExitEditMode, BeforeCellUpdate and AfterCellUpdate; a header click sorts, between
    /// BeforeSortChange and AfterSortChange. The user moving, resizing or hiding (in the column chooser) columns raises AfterColPosChanged,
    /// scrolling raises AfterRowRegionScroll (AfterCardsScroll in card view); a mouse-up on a row goes to the selection strategy
    /// SelectionStrategyFilter gives for it.</summary>
    public partial class UltraGrid : Control, ISupportInitialize, ISelectionManager
    {
        internal readonly DataGridView View = new DataGridView();
        private readonly Label captionLabel = new Label { Dock = DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleLeft, BackColor = SystemColors.ControlDark, ForeColor = SystemColors.ControlLightLight, Visible = false };
        private readonly Dictionary<object, UltraGridRow> rows = new Dictionary<object, UltraGridRow>(new SameObject());
        private object dataSource;
        private IBindingList bound;
        private int lastRow = -1;
        private bool binding;
        internal bool CancelRequested;

        /// <summary>The grid's caption, shown above its rows unless empty or turned off by the layout's CaptionVisible.</summary>
        protected override void OnTextChanged(EventArgs e)
        {
            captionLabel.Text = Text;
            captionLabel.Visible = !string.IsNullOrEmpty(Text) && DisplayLayout.CaptionVisible != DefaultableBoolean.False;
            base.OnTextChanged(e);
        }

        public UltraGrid()
        {
            DisplayLayout = new UltraGridLayout(this);
            View.Dock = DockStyle.Fill;
            View.BindingContext = new BindingContext();
            View.AutoGenerateColumns = false;
            View.AllowUserToAddRows = false;
            View.AllowUserToResizeRows = false;
            View.BackgroundColor = SystemColors.Window;
            View.RowHeadersWidth = 24;
            Controls.Add(View);
            Controls.Add(captionLabel);
            View.CellBeginEdit += OnCellBeginEdit;
            View.CellValidating += OnCellValidating;
            View.CellValueChanged += OnCellValueChanged;
            View.CurrentCellDirtyStateChanged += OnCheckBoxClicked;
            // The view binds again after its handle is made and makes the first cell current; a grid has no active cell until one is clicked or set.
            View.HandleCreated += (s, e) => View.BeginInvoke((Action)(() => { if (!activatedByCode) View.CurrentCell = null; }));
            View.CurrentCellChanged += OnCurrentCellChanged;
            View.ColumnHeaderMouseClick += OnHeaderClick;
            View.CellClick += OnCellClick;
            View.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0 && e.ColumnIndex >= 0) DoubleClickCell?.Invoke(this, new DoubleClickCellEventArgs(CellAt(e.RowIndex, e.ColumnIndex))); };
            View.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0 && RowAt(e.RowIndex) != null) DoubleClickRow?.Invoke(this, new DoubleClickRowEventArgs(RowAt(e.RowIndex))); };
            View.SelectionChanged += (s, e) => { if (!binding) AfterSelectChange?.Invoke(this, new AfterSelectChangeEventArgs(View.SelectionMode == DataGridViewSelectionMode.FullRowSelect ? typeof(UltraGridRow) : typeof(UltraGridCell))); };
            View.CellFormatting += OnCellFormatting;
            View.CellPainting += OnCellPainting;
            View.EditingControlShowing += OnEditingControlShowing;
            View.DataError += (s, e) => e.ThrowException = false;
            View.Click += (s, e) => OnClick(e);
            View.DoubleClick += (s, e) => OnDoubleClick(e);
            View.MouseDown += (s, e) => OnMouseDown(e);
            View.MouseUp += (s, e) => OnMouseUp(e);
            View.KeyDown += (s, e) => OnKeyDown(e);
            View.CurrentCellChanged += (s, e) => { if (!binding && View.CurrentCell != null) AfterCellActivate?.Invoke(this, EventArgs.Empty); };
            View.ColumnDisplayIndexChanged += OnColumnMoved;
            View.ColumnWidthChanged += OnColumnResized;
            View.Scroll += (s, e) => { if (e.ScrollOrientation == ScrollOrientation.VerticalScroll) CheckScroll(); };
            View.MouseWheel += (s, e) => CheckScroll();
            View.KeyUp += (s, e) => CheckScroll();
            View.CellMouseUp += OnCellMouseUp;
            View.MouseClick += OnViewMouseClick;
            View.CellPainting += OnCornerPainting;
            HookHeaderCheckBoxes();
            ActiveRowScrollRegion = DisplayLayout.RowScrollRegions[0];
            ApplyLayout();
        }

        public event RowScrollRegionEventHandler AfterRowRegionScroll;
        public event AfterCardsScrollEventHandler AfterCardsScroll;
        public event AfterColPosChangedEventHandler AfterColPosChanged;
        public event BeforeColumnChooserDisplayedEventHandler BeforeColumnChooserDisplayed;
        public event EventHandler AfterCellActivate;

        /// <summary>Gives the selection strategy for a row the mouse is released on (which then handles it).</summary>
        public ISelectionStrategyFilter SelectionStrategyFilter { get; set; }

        public RowScrollRegion ActiveRowScrollRegion { get; private set; }

        private int updating, codeChanges, lastFirstRow = -1;
        private bool movePending;

        /// <summary>Holds back layout and painting until EndUpdate.</summary>
        public void BeginUpdate()
        {
            if (updating++ == 0) View.SuspendLayout();
        }

        public void EndUpdate()
        {
            if (updating == 0 || --updating > 0) return;
            View.ResumeLayout();
            View.Invalidate();
        }

        /// <summary>Marks changes the grid makes to its view itself, which raise no user events.</summary>
        internal void BeginCodeChange() { codeChanges++; }
        internal void EndCodeChange() { if (--codeChanges == 0 && !binding) KeepPositions(); }

        /// <summary>Scrolls a row to the top of the view (as code: no scroll event).</summary>
        internal void ScrollTo(UltraGridRow row)
        {
            int i = row == null ? -1 : row.ViewIndex;
            if (i < 0 || !View.Rows[i].Visible || View.DisplayedRowCount(false) == 0) return;
            BeginCodeChange();
            try { View.FirstDisplayedScrollingRowIndex = i; }
            finally { EndCodeChange(); }
            lastFirstRow = View.FirstDisplayedScrollingRowIndex;
        }

        /// <summary>Raises the scroll event when the user has brought another row to the top.</summary>
        private void CheckScroll()
        {
            int first = View.FirstDisplayedScrollingRowIndex;
            if (first == lastFirstRow || binding || codeChanges > 0) return;
            lastFirstRow = first;
            if (Band.CardView) AfterCardsScroll?.Invoke(this, new AfterCardsScrollEventArgs(Rows));
            else AfterRowRegionScroll?.Invoke(this, new RowScrollRegionEventArgs(ActiveRowScrollRegion));
        }

        /// <summary>Stores the view's column order as the columns' positions.</summary>
        internal void KeepPositions()
        {
            foreach (UltraGridColumn c in Band.Columns) if (c.View != null && c.View.DataGridView == View) c.Header.Position = c.View.DisplayIndex;
        }

        /// <summary>Orders the view's columns by their stored positions (columns without one after the others, in their order).</summary>
        internal void ApplyPositions()
        {
            List<UltraGridColumn> shown = Band.Columns.Where(c => c.View != null && c.View.DataGridView == View).ToList();
            IEnumerable<UltraGridColumn> order = shown.Where(c => c.Header.Position >= 0).OrderBy(c => c.Header.Position).Concat(shown.Where(c => c.Header.Position < 0));
            ShowOrder(order.Select(c => c.View).ToList());
        }

        /// <summary>Puts a column at a place in the view's order, the others keeping theirs around it.</summary>
        private void MoveTo(UltraGridColumn c, int position)
        {
            if (position < 0 || c.View.DisplayIndex == position) return;
            List<DataGridViewColumn> order = View.Columns.Cast<DataGridViewColumn>().Where(v => v != c.View).OrderBy(v => v.DisplayIndex).ToList();
            order.Insert(Math.Min(position, order.Count), c.View);
            ShowOrder(order);
        }

        /// <summary>Shows the view's columns in this order. They are put back into the view one by one, as Mono's DataGridView
        /// doesn't move a column to the place set as its DisplayIndex.</summary>
        private void ShowOrder(List<DataGridViewColumn> order)
        {
            if (order.Count != View.Columns.Count || order.Select((v, i) => v.DisplayIndex == i).All(x => x)) return;
            int row = View.CurrentCell == null ? -1 : View.CurrentCell.RowIndex;
            int first = View.FirstDisplayedScrollingRowIndex;
            List<int> selected = View.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).ToList();
            BeginCodeChange();
            try
            {
                View.Columns.Clear();
                for (int i = 0; i < order.Count; i++) order[i].DisplayIndex = i;
                View.Columns.AddRange(order.ToArray());
                if (first >= 0 && first < View.Rows.Count && View.DisplayedRowCount(false) > 0) View.FirstDisplayedScrollingRowIndex = first;
                DataGridViewColumn current = order.FirstOrDefault(v => v.Visible);
                if (row >= 0 && row < View.Rows.Count && current != null && !binding) View.CurrentCell = View.Rows[row].Cells[current.Index];
                foreach (int i in selected) if (i < View.Rows.Count) View.Rows[i].Selected = true;
            }
            finally { EndCodeChange(); }
        }

        /// <summary>A column the user dragged elsewhere: once the view has settled, reports the columns whose place changed.</summary>
        private void OnColumnMoved(object sender, DataGridViewColumnEventArgs e)
        {
            if (binding || codeChanges > 0 || movePending) return;
            movePending = true;
            if (IsHandleCreated) BeginInvoke((Action)ReportMove); else ReportMove();
        }

        private void ReportMove()
        {
            movePending = false;
            List<UltraGridColumn> moved = Band.Columns.Where(c => c.View != null && c.View.DataGridView == View && c.View.DisplayIndex != c.Header.Position).OrderBy(c => c.View.DisplayIndex).ToList();
            KeepPositions();
            if (moved.Count > 0) AfterColPosChanged?.Invoke(this, new AfterColPosChangedEventArgs(PosChanged.Moved, moved.Select(c => c.Header).ToArray()));
        }

        private void OnColumnResized(object sender, DataGridViewColumnEventArgs e)
        {
            if (binding || codeChanges > 0) return;
            UltraGridColumn column = Band.Columns.List.FirstOrDefault(c => c.View == e.Column);
            if (column == null || column.WidthSet == e.Column.Width) return;
            column.KeepWidth();
            AfterColPosChanged?.Invoke(this, new AfterColPosChangedEventArgs(PosChanged.Sized, new[] { column.Header }));
        }

        /// <summary>The user hid or showed a column (in the column chooser).</summary>
        internal void SetHiddenByUser(UltraGridColumn column, bool hidden)
        {
            if (column.Hidden == hidden) return;
            column.Hidden = hidden;
            AfterColPosChanged?.Invoke(this, new AfterColPosChangedEventArgs(PosChanged.HiddenStateChanged, new[] { column.Header }));
        }

        private void OnCellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            UltraGridRow row = e.RowIndex >= 0 ? RowAt(e.RowIndex) : null;
            ISelectionStrategy strategy = row == null ? null : SelectionStrategyFilter?.GetSelectionStrategy(row);
            if (strategy == null) return;
            MouseMessageInfo info = new MouseMessageInfo(e.Button, e.Location);
            strategy.OnMouseUp(row, ref info);
        }

        private bool ColumnChooserButton
        {
            get { return DisplayLayout.Override.RowSelectorHeaderStyle == RowSelectorHeaderStyle.ColumnChooserButton && View.RowHeadersVisible && View.ColumnHeadersVisible; }
        }

        private void OnViewMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && ColumnChooserButton && View.HitTest(e.X, e.Y).Type == DataGridViewHitTestType.TopLeftHeader) ShowColumnChooser();
        }

        /// <summary>Shows the column chooser beside the grid, after BeforeColumnChooserDisplayed.</summary>
        private void ShowColumnChooser()
        {
            ColumnChooserDialog dialog = new ColumnChooserDialog(this);
            BeforeColumnChooserDisplayed?.Invoke(this, new BeforeColumnChooserDisplayedEventArgs(dialog));
            Point corner = PointToScreen(Point.Empty);
            dialog.Location = new Point(Math.Max(0, corner.X - dialog.Width), corner.Y);
            dialog.FormClosed += (s, e) => dialog.Dispose();
            dialog.Show(FindForm());
        }

        /// <summary>Draws the column chooser button in the corner above the row selectors.</summary>
        private void OnCornerPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex != -1 || e.ColumnIndex != -1 || !ColumnChooserButton) return;
            e.Paint(e.CellBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
            TextRenderer.DrawText(e.Graphics, "...", Font, e.CellBounds, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            e.Handled = true;
        }

        /// <summary>Adds a new object to the bound list and returns its row.</summary>
        internal UltraGridRow AddNewRow()
        {
            if (bound == null || !bound.AllowNew) return null;
            object item = bound.AddNew();
            (item as IEditableObject)?.EndEdit();
            return item == null ? null : RowOf(item);
        }

        public event InitializeLayoutEventHandler InitializeLayout;
        public event InitializeRowEventHandler InitializeRow;
        public event EventHandler AfterRowActivate;
        public event CancelEventHandler BeforeEnterEditMode;
        public event BeforeExitEditModeEventHandler BeforeExitEditMode;
        public event BeforeCellUpdateEventHandler BeforeCellUpdate;
        public event CellEventHandler AfterCellUpdate;
        public event BeforeSortChangeEventHandler BeforeSortChange;
        public event BandEventHandler AfterSortChange;
        public event DoubleClickCellEventHandler DoubleClickCell;
        public event DoubleClickRowEventHandler DoubleClickRow;
        public event AfterSelectChangeEventHandler AfterSelectChange;

        public UltraGridLayout DisplayLayout { get; private set; }
        public RowsCollection Rows { get { return new RowsCollection(this); } }
        public Selected Selected { get { return new Selected(new SelectedRowsCollection(View.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index).Select(r => RowAt(r.Index)).Where(r => r != null), this)); } }
        public ImageList ImageList { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }

        /// <summary>The list shown; set between BeginInit and EndInit, it is bound at EndInit (after the designer's handlers and bands).</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                if (initializing) bindPending = true; else Bind();
            }
        }

        public UltraGridRow ActiveRow
        {
            get { return View.CurrentCell == null ? null : RowAt(View.CurrentCell.RowIndex); }
            set
            {
                int i = value == null ? -1 : value.ViewIndex;
                activatedByCode = i >= 0;
                if (i < 0) { View.CurrentCell = null; return; }
                DataGridViewCell cell = View.Rows[i].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                if (cell != null) View.CurrentCell = cell;
            }
        }

        public UltraGridCell ActiveCell
        {
            get { return View.CurrentCell == null ? null : CellAt(View.CurrentCell.RowIndex, View.CurrentCell.ColumnIndex); }
            set
            {
                DataGridViewCell cell = value?.ViewCell;
                if (value != null && (cell == null || !cell.Visible)) return;
                activatedByCode = cell != null;
                if (!inCellChange) { View.CurrentCell = cell; return; }
                if (IsHandleCreated) BeginInvoke((Action)(() => View.CurrentCell = cell));
            }
        }

        public void BeginInit() { initializing = true; }

        public void EndInit()
        {
            initializing = false;
            if (bindPending) { bindPending = false; Bind(); }
            ApplyLayout();
        }

        private bool initializing, bindPending;

        /// <summary>Does an action on the grid: EnterEditMode edits the active cell; Copy puts the selected cells on the clipboard as text, when the layout allows copying.</summary>
        public bool PerformAction(UltraGridAction action)
        {
            if (action == UltraGridAction.EnterEditMode) return View.CurrentCell != null && View.BeginEdit(true);
            if (action != UltraGridAction.Copy || (DisplayLayout.Override.AllowMultiCellOperations & AllowMultiCellOperation.Copy) == 0) return false;
            DataObject data = View.GetClipboardContent();
            if (data == null) return false;
            Clipboard.SetDataObject(data);
            return true;
        }

        private UltraGridBand Band { get { return DisplayLayout.Bands[0]; } }

        /// <summary>The list a data source shows: a table's default view, a data set's first table, a list source's list, or the list itself.</summary>
        internal static IList ListOf(object source)
        {
            DataSet set = source as DataSet;
            if (set != null) return set.Tables.Count > 0 ? set.Tables[0].DefaultView : null;
            IListSource listSource = source as IListSource;
            return listSource != null ? listSource.GetList() : source as IList;
        }

        /// <summary>The properties of a list's items (a typed list's own, else those of its item type or first item).</summary>
        internal static PropertyDescriptorCollection PropertiesOf(IList list)
        {
            if (list == null) return new PropertyDescriptorCollection(null);
            ITypedList typed = list as ITypedList;
            if (typed != null) return typed.GetItemProperties(null);
            Type item = ItemType(list);
            return item != typeof(object) ? TypeDescriptor.GetProperties(item) : list.Count > 0 && list[0] != null ? TypeDescriptor.GetProperties(list[0]) : new PropertyDescriptorCollection(null);
        }

        internal static Type ItemType(IList list)
        {
            PropertyInfo indexer = list.GetType().GetProperty("Item", new[] { typeof(int) });
            return indexer != null ? indexer.PropertyType : typeof(object);
        }

        internal UltraGridRow RowAt(int viewIndex)
        {
            if (viewIndex < 0 || viewIndex >= View.Rows.Count) return null;
            object item = View.Rows[viewIndex].DataBoundItem;
            return item == null ? null : RowOf(item);
        }

        private UltraGridRow RowOf(object item)
        {
            object key = (item as DataRowView)?.Row ?? item;
            UltraGridRow row;
            if (!rows.TryGetValue(key, out row))
            {
                rows[key] = row = new UltraGridRow(this, Band, item);
                if (!binding) Initialize(row);
            }
            return row;
        }

        internal int IndexOf(UltraGridRow row)
        {
            object key = (row.ListObject as DataRowView)?.Row ?? row.ListObject;
            for (int i = 0; i < View.Rows.Count; i++)
            {
                object item = View.Rows[i].DataBoundItem;
                if (ReferenceEquals(item, row.ListObject) || ReferenceEquals((item as DataRowView)?.Row, key)) return i;
            }
            return -1;
        }

        private UltraGridCell CellAt(int row, int column)
        {
            UltraGridRow r = RowAt(row);
            UltraGridColumn c = Band.Columns.List.FirstOrDefault(x => x.View == View.Columns[column]);
            return r == null || c == null ? null : r.Cells[c];
        }

        /// <summary>Binds the view, builds the band's columns from the list's properties, then raises InitializeLayout and InitializeRow for each row.</summary>
        private void Bind()
        {
            binding = true;
            try
            {
                if (bound != null) bound.ListChanged -= OnListChanged;
                rows.Clear();
                View.DataSource = null;
                View.Columns.Clear();
                foreach (UltraGridColumn c in Band.Columns) c.View = null;
                // A data set's first table is bound as its view (Mono's DataGridView shows a data set's member as one row).
                View.DataMember = "";
                View.DataSource = dataSource is DataSet ? ListOf(dataSource) : dataSource;
                bound = ListOf(dataSource) as IBindingList;
                if (bound != null) bound.ListChanged += OnListChanged;
                SyncColumns();
                SyncChildBands();
                ApplyLayout();
                ApplyPositions();
                View.CurrentCell = null;
                lastFirstRow = -1;
            }
            finally { binding = false; }
            KeepPositions();
            if (dataSource == null) return;
            InitializeLayout?.Invoke(this, new InitializeLayoutEventArgs(DisplayLayout));
            ApplyLayout();
            UltraGridColumn sorted = Band.Columns.FirstOrDefault(c => c.SortIndicator == SortIndicator.Ascending || c.SortIndicator == SortIndicator.Descending);
            if (sorted != null) SortBy(sorted);
            foreach (UltraGridRow row in Rows) Initialize(row);
        }

        private void Initialize(UltraGridRow row)
        {
            if (row.Initialized) return;
            row.Initialized = true;
            InitializeRow?.Invoke(this, new InitializeRowEventArgs(row, false));
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
                SyncColumns();
        }

        /// <summary>Gives the band one column per property of the list (keeping the settings of columns already there) and the view one column each.</summary>
        private void SyncColumns()
        {
            IList list = ListOf(dataSource);
            PropertyDescriptorCollection props = PropertiesOf(list);
            DataView table = list as DataView;
            List<UltraGridColumn> old = Band.Columns.List.ToList();
            Band.Columns.List.Clear();
            foreach (PropertyDescriptor p in props)
            {
                bool tableColumn = table != null && table.Table != null && table.Table.Columns.Contains(p.Name);
                if (typeof(IList).IsAssignableFrom(p.PropertyType) && !(p.PropertyType == typeof(byte[])) && !tableColumn) continue;
                UltraGridColumn c = old.FirstOrDefault(x => x.Key == p.Name) ?? new UltraGridColumn(p.Name);
                c.Property = p;
                Band.Columns.Add(c);
                if (c.View == null || c.View.DataGridView == null) ShowColumn(c);
            }
            foreach (UltraGridColumn c in old.Where(c => !Band.Columns.List.Contains(c) && c.View != null))
            {
                if (c.View.DataGridView == View) View.Columns.Remove(c.View);
                c.View = null;
            }
        }

        /// <summary>Gives the layout a band after the first for each table related below the first table (columns from the child table;
        /// the stand-in grid shows no child rows).</summary>
        private void SyncChildBands()
        {
            List<UltraGridBand> bands = DisplayLayout.Bands.List;
            if (bands.Count == 0) return;
            List<UltraGridBand> old = bands.Skip(1).ToList();
            bands.RemoveRange(1, bands.Count - 1);
            DataSet set = dataSource as DataSet;
            if (set != null && set.Tables.Count > 0) AddChildBands(set.Tables[0], old, new HashSet<DataTable> { set.Tables[0] });
        }

        private void AddChildBands(DataTable table, List<UltraGridBand> old, HashSet<DataTable> seen)
        {
            foreach (DataRelation relation in table.ChildRelations)
            {
                if (!seen.Add(relation.ChildTable)) continue;
                UltraGridBand band = old.FirstOrDefault(b => b.Key == relation.RelationName) ?? new UltraGridBand(relation.RelationName, DisplayLayout.Bands.Count - 1);
                PropertyDescriptorCollection props = ((ITypedList)relation.ChildTable.DefaultView).GetItemProperties(null);
                List<UltraGridColumn> columns = band.Columns.List.ToList();
                band.Columns.List.Clear();
                foreach (DataColumn dc in relation.ChildTable.Columns)
                {
                    UltraGridColumn c = columns.FirstOrDefault(x => x.Key == dc.ColumnName) ?? new UltraGridColumn(dc.ColumnName);
                    c.Property = props[dc.ColumnName];
                    band.Columns.Add(c);
                }
                band.Grid = this;
                band.Layout = DisplayLayout;
                DisplayLayout.Bands.List.Add(band);
                AddChildBands(relation.ChildTable, old, seen);
            }
        }

        /// <summary>Puts a column's settings on its view column, made of the type its style needs.</summary>
        internal void ShowColumn(UltraGridColumn c)
        {
            BeginCodeChange();
            try { ShowColumnCore(c); }
            finally { EndCodeChange(); }
        }

        private void ShowColumnCore(UltraGridColumn c)
        {
            if (c.Property == null) return;
            Type type = c.ViewType;
            if (c.View == null || c.View.GetType() != type || c.View.DataGridView != View)
            {
                DataGridViewColumn column = (DataGridViewColumn)Activator.CreateInstance(type);
                column.Name = column.DataPropertyName = c.Property.Name;
                int index = c.View != null && c.View.DataGridView == View ? c.View.Index : Math.Min(Band.Columns.List.IndexOf(c), View.Columns.Count);
                if (c.View != null && c.View.DataGridView == View) View.Columns.Remove(c.View);
                View.Columns.Insert(Math.Max(0, index), column);
                c.View = column;
            }
            DataGridViewColumn v = c.View;
            DataGridViewComboBoxColumn combo = v as DataGridViewComboBoxColumn;
            if (combo != null && c.ValueList != null && combo.DataSource != c.ValueList.ValueListItems.List)
            {
                combo.DisplayMember = "DisplayText";
                combo.ValueMember = "DataValue";
                combo.DataSource = c.ValueList.ValueListItems.List;
                combo.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
            }
            v.HeaderText = c.Header.Caption;
            v.Visible = !c.Hidden;
            // A column whose CellActivation is Disabled only becomes read-only here, and
            // OnCellFormatting greys its text. Its cells can still be made current and selected,
            // unlike in the library, where disabled cells cannot be activated.
            v.ReadOnly = c.Property.IsReadOnly || c.CellActivation != Activation.AllowEdit || c.CellClickAction == CellClickAction.CellSelect || c.CellClickAction == CellClickAction.RowSelect;
            v.SortMode = DataGridViewColumnSortMode.Programmatic;
            v.Resizable = c.LockedWidth ? DataGridViewTriState.False : DataGridViewTriState.NotSet;
            int width = c.WidthSet > 0 ? c.WidthSet : DisplayLayout.Override.DefaultColWidth;
            if (width > 0) { v.Width = width; v.FillWeight = width; }
            MoveTo(c, c.Header.Position);
            v.HeaderCell.SortGlyphDirection = c.SortIndicator == SortIndicator.Ascending ? SortOrder.Ascending : c.SortIndicator == SortIndicator.Descending ? SortOrder.Descending : SortOrder.None;
        }

        /// <summary>Puts the layout's defaults on the view.</summary>
        internal void ApplyLayout()
        {
            UltraGridOverride o = DisplayLayout.Override;
            View.AllowUserToAddRows = o.AllowAddNew == AllowAddNew.Yes && bound != null && bound.AllowNew;
            View.AllowUserToDeleteRows = o.AllowDelete != DefaultableBoolean.False;
            View.ReadOnly = o.AllowUpdate == DefaultableBoolean.False;
            View.AllowUserToOrderColumns = o.AllowColMoving != AllowColMoving.NotAllowed;
            View.RowHeadersVisible = o.RowSelectors != DefaultableBoolean.False;
            View.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            View.MultiSelect = o.SelectTypeRow != SelectType.Single && o.SelectTypeRow != SelectType.None;
            View.SelectionMode = o.CellClickAction == CellClickAction.RowSelect ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.RowHeaderSelect;
            bool bands = DisplayLayout.Bands.Count > 0;
            View.ColumnHeadersVisible = !bands || Band.ColHeadersVisible;
            Appearance back = DisplayLayout.HasAppearance ? DisplayLayout.Appearance : null;
            if (back != null && !back.BackColor.IsEmpty) View.BackgroundColor = back.BackColor;
            AutoFitStyle fit = DisplayLayout.AutoFitStyle;
            View.AutoSizeColumnsMode = fit == AutoFitStyle.ResizeAllColumns ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            DataGridViewColumn last = View.Columns.GetLastColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None);
            foreach (DataGridViewColumn v in View.Columns)
                v.AutoSizeMode = fit == AutoFitStyle.ExtendLastColumn && v == last ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.NotSet;
            if (bands) foreach (UltraGridColumn c in Band.Columns) if (c.View != null) ShowColumn(c);
        }

        /// <summary>Sorts the rows by a column (or clears the sort when its indicator is None).</summary>
        internal void SortBy(UltraGridColumn column)
        {
            Band.SortedColumns.Follow(column);
            foreach (UltraGridColumn c in Band.Columns) if (c != column) c.SetSort(SortIndicator.None);
            if (bound != null && bound.SupportsSorting && column.Property != null)
            {
                if (column.SortIndicator == SortIndicator.Ascending || column.SortIndicator == SortIndicator.Descending)
                    bound.ApplySort(column.Property, column.SortIndicator == SortIndicator.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending);
                else bound.RemoveSort();
            }
            foreach (UltraGridColumn c in Band.Columns) if (c.View != null) ShowColumn(c);
        }

        private void OnHeaderClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Every header click action except Select sorts by the clicked column alone, SortMulti
            // and Default included. In the library, SortMulti lets the user sort by several
            // columns at once, but here Follow keeps one sorted column at a time.
            if (ToggleHeaderCheckBox(e) || e.Button != MouseButtons.Left || e.ColumnIndex < 0 || DisplayLayout.Override.HeaderClickAction == HeaderClickAction.Select) return;
            UltraGridColumn column = Band.Columns.List.FirstOrDefault(c => c.View == View.Columns[e.ColumnIndex]);
            if (column == null) return;
            SortedColumnsCollection sorted = new SortedColumnsCollection();
            sorted.Add(column);
            BeforeSortChangeEventArgs args = new BeforeSortChangeEventArgs(Band, sorted);
            BeforeSortChange?.Invoke(this, args);
            if (args.Cancel) return;
            if (sorted.Contains(column)) column.SortIndicator = column.SortIndicator == SortIndicator.Ascending ? SortIndicator.Descending : SortIndicator.Ascending;
            AfterSortChange?.Invoke(this, new BandEventArgs(Band));
        }

        private bool inCellChange, activatedByCode;
        private object editStart;

        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            int row = View.CurrentCell == null ? -1 : View.CurrentCell.RowIndex;
            if (row == lastRow) return;
            lastRow = row;
            if (row < 0 || binding) return;
            inCellChange = true;
            try { AfterRowActivate?.Invoke(this, EventArgs.Empty); }
            finally { inCellChange = false; }
        }

        /// <summary>A click on a cell edits it, unless the click action (of the layout or column) only selects.</summary>
        private void OnCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || View.IsCurrentCellInEditMode || View.CurrentCell is DataGridViewCheckBoxCell) return;
            UltraGridColumn column = Band.Columns.List.FirstOrDefault(c => c.View == View.Columns[e.ColumnIndex]);
            CellClickAction action = column != null && column.CellClickAction != CellClickAction.Default ? column.CellClickAction : DisplayLayout.Override.CellClickAction;
            if (action == CellClickAction.Default || action == CellClickAction.Edit || action == CellClickAction.EditAndSelectText) View.BeginEdit(action == CellClickAction.EditAndSelectText);
        }

        private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell != null && (cell.Row.Activation != Activation.AllowEdit || cell.Activation != Activation.AllowEdit)) { e.Cancel = true; return; }
            CancelEventArgs args = new CancelEventArgs();
            BeforeEnterEditMode?.Invoke(this, args);
            e.Cancel = args.Cancel;
            editStart = cell?.Value;
        }

        /// <summary>A click on a check box cell stores the new state at once, after BeforeCellUpdate (which can refuse it).</summary>
        private void OnCheckBoxClicked(object sender, EventArgs e)
        {
            if (!View.IsCurrentCellDirty || !(View.CurrentCell is DataGridViewCheckBoxCell)) return;
            UltraGridCell cell = ActiveCell;
            BeforeCellUpdateEventArgs update = new BeforeCellUpdateEventArgs(cell, View.CurrentCell.EditedFormattedValue);
            if (cell != null) BeforeCellUpdate?.Invoke(this, update);
            if (update.Cancel) View.CancelEdit(); else View.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (binding || togglingHeader || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell == null || Equals(cell.Value, editStart)) return;
            editStart = cell.Value;
            AfterCellUpdate?.Invoke(this, new CellEventArgs(cell));
        }

        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (!View.IsCurrentCellInEditMode || e.RowIndex < 0) return;
            CancelRequested = false;
            BeforeExitEditModeEventArgs exit = new BeforeExitEditModeEventArgs(false, false);
            BeforeExitEditMode?.Invoke(this, exit);
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (!exit.Cancel && !CancelRequested && cell != null && !(View.CurrentCell is DataGridViewCheckBoxCell) && Convert.ToString(e.FormattedValue) != Convert.ToString(View[e.ColumnIndex, e.RowIndex].FormattedValue))
            {
                BeforeCellUpdateEventArgs update = new BeforeCellUpdateEventArgs(cell, e.FormattedValue);
                BeforeCellUpdate?.Invoke(this, update);
                CancelRequested |= update.Cancel;
            }
            if (CancelRequested) View.CancelEdit();
            e.Cancel = exit.Cancel || CancelRequested;
            CancelRequested = false;
        }

        private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            TextBox box = e.Control as TextBox;
            if (box == null) return;
            UltraTextEditor editor = ActiveCell?.EditorComponent as UltraTextEditor;
            box.PasswordChar = editor != null ? editor.PasswordChar : '\0';
        }

        /// <summary>Colours from the layout, column, row and cell appearances (a disabled row or cell greyed); password cells masked.</summary>
        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            UltraGridColumn column = Band.Columns.List.FirstOrDefault(c => c.View == View.Columns[e.ColumnIndex]);
            object item = View.Rows[e.RowIndex].DataBoundItem;
            UltraGridRow row;
            rows.TryGetValue((item as DataRowView)?.Row ?? item ?? this, out row);
            if (row == null && item != null && !binding) row = RowOf(item);
            UltraGridCell cell = row != null && column != null ? row.Cells.Find(column) : null;
            UltraGridOverride o = DisplayLayout.Override;
            if (DisplayLayout.HasAppearance && !DisplayLayout.Appearance.ForeColor.IsEmpty) e.CellStyle.ForeColor = DisplayLayout.Appearance.ForeColor;
            foreach (Appearance a in new[] { o.RowAppearance, o.CellAppearance, column?.CellAppearance, row != null && row.HasAppearance ? row.Appearance : null, cell != null && cell.HasAppearance ? cell.Appearance : null })
            {
                if (a == null) continue;
                if (!a.BackColor.IsEmpty) e.CellStyle.BackColor = a.BackColor;
                if (!a.ForeColor.IsEmpty) e.CellStyle.ForeColor = a.ForeColor;
            }
            foreach (Appearance a in new[] { o.SelectedRowAppearance, o.ActiveRowAppearance })
            {
                if (a == null) continue;
                if (!a.BackColor.IsEmpty) e.CellStyle.SelectionBackColor = a.BackColor;
                if (!a.ForeColor.IsEmpty) e.CellStyle.SelectionForeColor = a.ForeColor;
            }
            bool disabled = (row != null && row.Activation == Activation.Disabled) || (cell != null && cell.Activation == Activation.Disabled) || (column != null && column.CellActivation == Activation.Disabled);
            if (disabled) e.CellStyle.ForeColor = column != null && !column.CellAppearance.ForeColorDisabled.IsEmpty ? column.CellAppearance.ForeColorDisabled : SystemColors.GrayText;
            UltraTextEditor editor = cell?.EditorComponent as UltraTextEditor;
            if (editor != null && editor.PasswordChar != '\0' && e.Value != null)
            {
                e.Value = new string(editor.PasswordChar, Convert.ToString(e.Value).Length);
                e.FormattingApplied = true;
            }
        }

        /// <summary>Draws a cell's appearance image (an Image or an index into ImageList) before its text.</summary>
        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            object item = View.Rows[e.RowIndex].DataBoundItem;
            UltraGridRow row;
            if (item == null || !rows.TryGetValue((item as DataRowView)?.Row ?? item, out row)) return;
            UltraGridColumn column = Band.Columns.List.FirstOrDefault(c => c.View == View.Columns[e.ColumnIndex]);
            UltraGridCell cell = column == null ? null : row.Cells.Find(column);
            Image image = cell != null && cell.HasAppearance ? cell.Appearance.GetImage(ImageList) : null;
            if (image == null) return;
            e.Paint(e.CellBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
            int size = Math.Min(image.Height, e.CellBounds.Height - 2);
            e.Graphics.DrawImage(image, e.CellBounds.Left + 2, e.CellBounds.Top + (e.CellBounds.Height - size) / 2, size * image.Width / Math.Max(1, image.Height), size);
            Rectangle text = new Rectangle(e.CellBounds.Left + size + 6, e.CellBounds.Top, e.CellBounds.Width - size - 6, e.CellBounds.Height);
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            TextRenderer.DrawText(e.Graphics, Convert.ToString(e.FormattedValue), e.CellStyle.Font, text, selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            e.Handled = true;
        }
    }

    /// <summary>A drop-down of a list's rows on a ComboBox: Value is the selected item's ValueMember (a value-list item's DataValue, else the item);
    /// binding raises InitializeLayout; a change of Value raises ValueChanged.</summary>
    public class UltraCombo : ComboBox, ISupportInitialize
    {
        private object lastValue;

        public UltraCombo()
        {
            BindingContext = new BindingContext();
            DisplayLayout = new UltraGridLayout(null);
        }

        public event InitializeLayoutEventHandler InitializeLayout;
        public event EventHandler ValueChanged;

        public UltraGridLayout DisplayLayout { get; private set; }
        /// <summary>
        /// NullText is kept but never shown in this stub, so a combo with no value shows empty
        /// text. The library shows this text when Value is null.
        /// </summary>
        public string NullText { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }

        public new UltraComboStyle DropDownStyle
        {
            get { return base.DropDownStyle == ComboBoxStyle.DropDownList ? UltraComboStyle.DropDownList : UltraComboStyle.DropDown; }
            set { base.DropDownStyle = value == UltraComboStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        public new object DataSource
        {
            get { return base.DataSource; }
            set
            {
                base.DataSource = value;
                // A bound list leaves no row chosen until the user or Value chooses one.
                SelectedIndex = -1;
                UltraGridBand band = DisplayLayout.Bands[0];
                band.Columns.List.Clear();
                if (value != null)
                {
                    IList list = UltraGrid.ListOf(value);
                    foreach (PropertyDescriptor p in UltraGrid.PropertiesOf(list)) band.Columns.Add(p.Name).Property = p;
                    Type item = list == null ? typeof(object) : UltraGrid.ItemType(list);
                    if (string.IsNullOrEmpty(DisplayMember) && band.Columns.Count > 0 && item != typeof(string) && !item.IsPrimitive) DisplayMember = band.Columns[0].Key;
                    InitializeLayout?.Invoke(this, new InitializeLayoutEventArgs(DisplayLayout));
                }
                RaiseValueChanged();
            }
        }

        public object Value
        {
            get
            {
                if (SelectedIndex < 0) return DropDownStyle == UltraComboStyle.DropDown && Text.Length > 0 ? Text : null;
                return ValueOf(SelectedItem);
            }
            set
            {
                int index = -1;
                for (int i = 0; i < Items.Count && index < 0; i++) if (Equals(ValueOf(Items[i]), value) || (value != null && Convert.ToString(ValueOf(Items[i])) == Convert.ToString(value))) index = i;
                SelectedIndex = index;
                if (index < 0 && DropDownStyle == UltraComboStyle.DropDown) Text = Convert.ToString(value);
                RaiseValueChanged();
            }
        }

        /// <summary>The selected item as a row of the combo's list.</summary>
        public UltraGridRow SelectedRow { get { return SelectedIndex < 0 ? null : new UltraGridRow(null, DisplayLayout.Bands[0], SelectedItem); } }

        public void BeginInit() { }
        public void EndInit() { }

        private object ValueOf(object item)
        {
            ValueListItem listItem = item as ValueListItem;
            if (listItem != null) return listItem.DataValue;
            return string.IsNullOrEmpty(ValueMember) ? item : FilterItemOnProperty(item, ValueMember);
        }

        private void RaiseValueChanged()
        {
            object value = Value;
            if (Equals(value, lastValue)) return;
            lastValue = value;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnSelectedIndexChanged(EventArgs e) { base.OnSelectedIndexChanged(e); RaiseValueChanged(); }
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); RaiseValueChanged(); }
    }
}
