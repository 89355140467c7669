// Stand-in for the Infragistics library: in-memory data source, a bindable list of rows whose properties are the band's columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Win.UltraWinDataSource
{
    /// <summary>A column of the data source: key, value type (string unless set) and whether it can be edited.</summary>
    public class UltraDataColumn
    {
        private string key;
        internal UltraDataSource Source;

        public UltraDataColumn(string key) { this.key = key; DataType = typeof(string); }

        public Type DataType { get; set; }
        public DefaultableBoolean ReadOnly { get; set; }
        public object Tag { get; set; }

        public string Key
        {
            get { return key; }
            set { key = value; Source?.Rows.SchemaChanged(); }
        }
    }

    public class UltraDataColumnsCollection : IEnumerable<UltraDataColumn>
    {
        internal readonly List<UltraDataColumn> List = new List<UltraDataColumn>();
        private readonly UltraDataSource source;

        internal UltraDataColumnsCollection(UltraDataSource source) { this.source = source; }

        public int Count { get { return List.Count; } }
        public UltraDataColumn this[int index] { get { return List[index]; } }
        public UltraDataColumn this[string key] { get { return List.FirstOrDefault(c => c.Key == key); } }

        public UltraDataColumn Add(string key) { UltraDataColumn c = new UltraDataColumn(key); AddRange(new object[] { c }); return c; }

        public void AddRange(object[] columns)
        {
            foreach (UltraDataColumn c in columns) { c.Source = source; List.Add(c); }
            source.Rows.SchemaChanged();
        }

        public IEnumerator<UltraDataColumn> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// Unlike the Infragistics band, which can hold child bands for related rows, this stub's band
    /// has only a key and its columns, so the data source is flat.
    /// </summary>
    public class UltraDataBand
    {
        internal UltraDataBand(UltraDataSource source) { Columns = new UltraDataColumnsCollection(source); }

        public string Key { get; set; }
        public UltraDataColumnsCollection Columns { get; private set; }
    }

    /// <summary>A row: a value per column, by index, key or column, and a tag.</summary>
    public class UltraDataRow
    {
        private readonly Dictionary<UltraDataColumn, object> values = new Dictionary<UltraDataColumn, object>();
        internal UltraDataRowsCollection Owner;

        internal UltraDataRow() { }

        public object Tag { get; set; }
        public int Index { get { return Owner == null ? -1 : Owner.IndexOf(this); } }

        public object this[UltraDataColumn column]
        {
            get { object v; return values.TryGetValue(column, out v) ? v : null; }
            set
            {
                values[column] = value;
                int i = Index;
                if (i >= 0) Owner.ResetItem(i);
            }
        }

        public object this[int column] { get { return this[Owner.Source.Band.Columns[column]]; } set { this[Owner.Source.Band.Columns[column]] = value; } }
        public object this[string key] { get { return this[Owner.Source.Band.Columns[key]]; } set { this[Owner.Source.Band.Columns[key]] = value; } }
    }

    /// <summary>The rows; bound controls see one property per column and can sort them by one (rows added later go in their place).</summary>
    public class UltraDataRowsCollection : BindingList<UltraDataRow>, ITypedList
    {
        internal readonly UltraDataSource Source;
        private PropertyDescriptor sortProperty;
        private ListSortDirection sortDirection;

        internal UltraDataRowsCollection(UltraDataSource source) { Source = source; AllowNew = false; }

        /// <summary>Adds a row with the given values, in column order.</summary>
        public UltraDataRow Add(object[] values)
        {
            UltraDataRow row = new UltraDataRow { Owner = this };
            Columns.Take(values.Length).Select((c, i) => new { c, i }).ToList().ForEach(x => row[x.c] = values[x.i]);
            Add(row);
            return row;
        }

        protected override void InsertItem(int index, UltraDataRow item)
        {
            item.Owner = this;
            if (sortProperty != null)
            {
                index = 0;
                while (index < Count && Compare(Items[index], item) <= 0) index++;
            }
            base.InsertItem(index, item);
        }

        protected override bool SupportsSortingCore { get { return true; } }
        protected override bool IsSortedCore { get { return sortProperty != null; } }
        protected override PropertyDescriptor SortPropertyCore { get { return sortProperty; } }
        protected override ListSortDirection SortDirectionCore { get { return sortDirection; } }

        protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            sortProperty = property;
            sortDirection = direction;
            List<UltraDataRow> sorted = Items.OrderBy(r => r, Comparer<UltraDataRow>.Create(Compare)).ToList();
            Items.Clear();
            sorted.ForEach(Items.Add);
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore() { sortProperty = null; }

        /// <summary>Order of two rows by the sort property's values (as text when they can't be compared), in the sort direction.</summary>
        private int Compare(UltraDataRow a, UltraDataRow b)
        {
            object x = sortProperty.GetValue(a), y = sortProperty.GetValue(b);
            int result = x is IComparable && y != null && x.GetType() == y.GetType() ? ((IComparable)x).CompareTo(y) : string.Compare(Convert.ToString(x), Convert.ToString(y), StringComparison.CurrentCulture);
            return sortDirection == ListSortDirection.Descending ? -result : result;
        }

        internal void SchemaChanged() { OnListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, null)); }

        private IEnumerable<UltraDataColumn> Columns { get { return Source.Band.Columns; } }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return new PropertyDescriptorCollection(Columns.Select(c => (PropertyDescriptor)new ColumnProperty(c)).ToArray());
        }

        public string GetListName(PropertyDescriptor[] listAccessors) { return Source.Band.Key ?? ""; }

        private class ColumnProperty : PropertyDescriptor
        {
            private readonly UltraDataColumn column;

            public ColumnProperty(UltraDataColumn column) : base(column.Key ?? "", null) { this.column = column; }

            public override Type ComponentType { get { return typeof(UltraDataRow); } }
            public override Type PropertyType { get { return column.DataType; } }
            public override bool IsReadOnly { get { return column.ReadOnly == DefaultableBoolean.True || (column.Source != null && column.Source.ReadOnly); } }
            public override object GetValue(object component) { return ((UltraDataRow)component)[column]; }
            public override void SetValue(object component, object value) { ((UltraDataRow)component)[column] = value is DBNull ? null : value; }
            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) { return false; }
        }
    }

    /// <summary>Rows and columns held in memory, bindable to a grid.</summary>
    public class UltraDataSource : Component, IListSource, ISupportInitialize
    {
        public UltraDataSource() { Band = new UltraDataBand(this); Rows = new UltraDataRowsCollection(this); }
        public UltraDataSource(IContainer container) : this() { container?.Add(this); }

        public UltraDataBand Band { get; private set; }
        public UltraDataRowsCollection Rows { get; private set; }
        public bool ReadOnly { get; set; }

        public bool ContainsListCollection { get { return false; } }
        public IList GetList() { return Rows; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
