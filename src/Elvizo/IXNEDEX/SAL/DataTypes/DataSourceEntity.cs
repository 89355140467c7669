using System.Collections.Generic;

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>A table or view of a database connection with its columns.</summary>
    public class DataSourceEntity
    {
        /// <summary>The path of the entity ("/schema/TABLE/name").</summary>
        public string name;

        /// <summary>"TABLE" or "VIEW".</summary>
        public string type;

        public List<JdbcField> fields = new List<JdbcField>();
    }

    /// <summary>A column of a table: its field name, its name in the database, its field type and width.</summary>
    public class JdbcField
    {
        public string Name { get; set; }

        public string jdbcName;

        /// <summary>The field type ("string", "integer", …), or "unsupported" for a database type without one.</summary>
        public string Type { get; set; }

        public bool primaryKey;

        /// <summary>Whether the column takes no NULL.</summary>
        public bool Required { get; set; }

        public bool supported;

        /// <summary>The column's length or precision; 0 when its type has none.</summary>
        public int width;
    }

    /// <summary>An item of a database: its path (name), its text (label) and its kind.</summary>
    public class DataSourceItem
    {
        /// <summary>The kinds of the items of a database.</summary>
        public enum DataSourceItemType
        {
            Unknown,
            Catalog,
            Schema,
            Container,
            Table,
            View,
            SqlStatement
        }

        public string name;

        public string label;

        public DataSourceItemType type;
    }

    public class DataSourceItemCollection : List<DataSourceItem>
    {
    }
}
