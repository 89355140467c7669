// Stand-in for the ActiveQueryBuilder control library: the metadata container, a tree of databases, schemas, tables, views and fields filled by the caller.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace ActiveDatabaseSoftware.ActiveQueryBuilder
{
    /// <summary>What a metadata item is; its name (ToString) is what callers compare, e.g. "Table", "View", "Synonym".</summary>
    public enum MetadataType
    {
        Root,
        Database,
        Schema,
        Table,
        View,
        Synonym,
        Field,
    }

    /// <summary>
    /// A node of the metadata tree. Names compare without regard to case. FindItem takes a written name, plain or quoted in any
    /// of the "x", [x], `x` styles, with its parts separated by dots, and looks it up below this item; a name that isn't found
    /// from here is also looked up inside the child namespaces marked Default.
    /// </summary>
    public class MetadataItem
    {
        internal MetadataItem(MetadataType type, string name)
        {
            Type = type;
            Name = name ?? string.Empty;
            Items = new MetadataItemList(this);
        }

        public string Name { get; private set; }
        public MetadataType Type { get; private set; }
        /// <summary>True for a system table.</summary>
        public bool System { get; set; }
        /// <summary>The children: namespaces and objects of a namespace, fields of an object.</summary>
        public MetadataItemList Items { get; private set; }
        internal MetadataItem Parent { get; set; }

        /// <summary>The nearest schema above this item (or this item when it is a schema); null when there is none.</summary>
        public MetadataNamespace Schema
        {
            get
            {
                for (MetadataItem item = this; item != null; item = item.Parent)
                    if (item.Type == MetadataType.Schema) return (MetadataNamespace)item;
                return null;
            }
        }

        /// <summary>Adds a field to this object and returns it; a field of that name already there is returned instead.</summary>
        public MetadataField AddField(string name)
        {
            return (MetadataField)Items.AddOrGet(new MetadataField(name));
        }

        /// <summary>The item of type T with this written name below this item, or null.</summary>
        public T FindItem<T>(string name) where T : MetadataItem
        {
            if (name == null) return null;
            string[] parts = SqlParser.SplitName(name);
            return Find<T>(parts) ?? (parts.Length > 1 ? Find<T>(new[] { name.Trim() }) : null);
        }

        internal T Find<T>(string[] parts) where T : MetadataItem
        {
            if (parts == null || parts.Length == 0) return null;
            T found = Descend<T>(this, parts, 0);
            if (found != null) return found;
            foreach (MetadataItem child in Items)
            {
                var ns = child as MetadataNamespace;
                if (ns != null && ns.Default)
                {
                    found = ns.Find<T>(parts);
                    if (found != null) return found;
                }
            }
            return null;
        }

        private static T Descend<T>(MetadataItem from, string[] parts, int index) where T : MetadataItem
        {
            foreach (MetadataItem child in from.Items)
            {
                if (!string.Equals(child.Name, parts[index], StringComparison.OrdinalIgnoreCase)) continue;
                if (index == parts.Length - 1)
                {
                    if (child is T) return (T)child;
                    continue;
                }
                T found = Descend<T>(child, parts, index + 1);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>The container at the root of the tree this item is in, or null.</summary>
        internal MetadataContainer Root
        {
            get
            {
                MetadataItem item = this;
                while (item.Parent != null) item = item.Parent;
                return item as MetadataContainer;
            }
        }

        public override string ToString() { return Name; }
    }

    /// <summary>A database or a schema: holds schemas, tables and views.</summary>
    public class MetadataNamespace : MetadataItem
    {
        internal MetadataNamespace(MetadataType type, string name) : base(type, name) { }

        /// <summary>A default namespace is searched for names given without it.</summary>
        public bool Default { get; set; }

        public MetadataNamespace AddDatabase(string name) { return (MetadataNamespace)Items.AddOrGet(new MetadataNamespace(MetadataType.Database, name)); }
        public MetadataNamespace AddSchema(string name) { return (MetadataNamespace)Items.AddOrGet(new MetadataNamespace(MetadataType.Schema, name)); }
        public MetadataObject AddTable(string name) { return (MetadataObject)Items.AddOrGet(new MetadataObject(MetadataType.Table, name)); }
        public MetadataObject AddView(string name) { return (MetadataObject)Items.AddOrGet(new MetadataObject(MetadataType.View, name)); }
    }

    /// <summary>A table, view or synonym: holds fields.</summary>
    public class MetadataObject : MetadataItem
    {
        internal MetadataObject(MetadataType type, string name) : base(type, name) { }
    }

    /// <summary>A field of a table or view, with what the caller tells of its type.</summary>
    public class MetadataField : MetadataItem
    {
        internal MetadataField(string name) : base(MetadataType.Field, name)
        {
            FieldType = DbType.String;
        }

        public bool PrimaryKey { get; set; }
        public DbType FieldType { get; set; }
        /// <summary>The type's name as the caller gives it; null until set.</summary>
        public string FieldTypeName { get; set; }
        public int Size { get; set; }
        public int Precision { get; set; }
        public int Scale { get; set; }
    }

    /// <summary>The root of the metadata tree: what the caller adds is kept here and read back by name.</summary>
    public class MetadataContainer : MetadataNamespace
    {
        internal MetadataContainer() : base(MetadataType.Root, string.Empty) { }

        /// <summary>Goes up on every item added or removed anywhere in the tree.</summary>
        internal int Version { get; set; }
    }

    /// <summary>The children of a metadata item, in the order they were added.</summary>
    public class MetadataItemList : IEnumerable<MetadataItem>
    {
        private readonly MetadataItem owner;
        private readonly List<MetadataItem> items = new List<MetadataItem>();

        internal MetadataItemList(MetadataItem owner) { this.owner = owner; }

        public int Count { get { return items.Count; } }
        public MetadataItem this[int index] { get { return items[index]; } }

        /// <summary>The fields among the children.</summary>
        public MetadataFieldList Fields { get { return new MetadataFieldList(items.OfType<MetadataField>().ToList()); } }

        /// <summary>Removes a child of this item (not a deeper descendant); false when it isn't one.</summary>
        public bool Remove(MetadataItem item)
        {
            if (item == null || !items.Remove(item)) return false;
            item.Parent = null;
            Changed();
            return true;
        }

        internal MetadataItem AddOrGet(MetadataItem item)
        {
            MetadataItem existing = items.FirstOrDefault(i => i.Type == item.Type && string.Equals(i.Name, item.Name, StringComparison.OrdinalIgnoreCase));
            if (existing != null) return existing;
            item.Parent = owner;
            items.Add(item);
            Changed();
            return item;
        }

        private void Changed()
        {
            MetadataContainer root = owner.Root;
            if (root != null) root.Version++;
        }

        public IEnumerator<MetadataItem> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The fields of a metadata object, as they were when read.</summary>
    public class MetadataFieldList : ReadOnlyCollection<MetadataField>
    {
        internal MetadataFieldList(IList<MetadataField> fields) : base(fields) { }

        /// <summary>Index of the field of that name (case ignored, quotes allowed), or -1.</summary>
        public int FindIndex(string name)
        {
            if (name == null) return -1;
            string[] parts = SqlParser.SplitName(name);
            string plain = parts.Length == 1 ? parts[0] : name;
            for (int i = 0; i < Count; i++)
                if (string.Equals(this[i].Name, plain, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }
    }
}
