using System;
using System.Collections.Generic;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource
{
    /// <summary>
    /// The databases of the server that a plug-in may use: its connections, what they hold
    /// (schemas, tables, views), the columns of a table and rows read from it.
    /// </summary>
    public interface IDataSourceService
    {
        /// <summary>The names of the connections configured on the server.</summary>
        List<string> GetConnectionNames();

        /// <summary>The connection of that name, or null.</summary>
        DataSourceConnection GetConnectionByName(string name);

        /// <summary>The first rows (as strings) that the reader configuration reads.</summary>
        List<DataRow> PreviewJdbcRecords(JdbcDataSourceReaderConfiguration config);

        /// <summary>The SELECT statement that the reader configuration runs.</summary>
        string getSqlStatement(JdbcDataSourceReaderConfiguration config);

        /// <summary>Creates the table that the writer configuration writes to.</summary>
        int createDataSourceEntity(JdbcDataSourceWriterConfiguration config);

        /// <summary>The columns of the table or view at the path ("/schema/TABLE/name").</summary>
        DataSourceEntity GetEntityMetaData(string connectionName, string path);

        /// <summary>The items below the path ("" for the root), whose names match the filter.</summary>
        List<DataSourceItem> FindDataSourceItems(string connectionName, string path, string filter, DataSourceAccess access);
    }

    /// <summary>What a caller means to do with the items it looks for.</summary>
    public enum DataSourceAccess
    {
        None,
        Read,
        Write
    }

    /// <summary>
    /// The kind of an item of a database. The value is also the entity type a reader
    /// configuration keeps (<see cref="JdbcDataSourceReaderConfiguration.DatabaseEntityType"/>).
    /// </summary>
    public enum DataSourceItemType
    {
        Unknown = 0,
        Catalog = 1,
        Schema = 2,
        SCHEMA = Schema,
        /// <summary>The database has no schemas: its objects are at the root.</summary>
        SCHEMA_AS_ROOT = 3,
        /// <summary>A folder of objects of one kind within a schema, such as its tables.</summary>
        Container = 4,
        Table = 5,
        View = 6,
        SqlStatement = 7
    }

    /// <summary>An item of a database: its path (Name), its text (Label) and its kind.</summary>
    public class DataSourceItem
    {
        public string Name { get; set; }

        public string Label { get; set; }

        public DataSourceItemType Type { get; set; }
    }

    /// <summary>A table or view with its columns.</summary>
    public class DataSourceEntity
    {
        public string Name { get; set; }

        public string Type { get; set; }

        /// <summary>The columns, each a <see cref="JdbcField"/>.</summary>
        public Field[] Fields { get; set; }
    }

    /// <summary>A column of a database table: its name in the database and in the flow, its type and width.</summary>
    [Serializable]
    public class JdbcField : Field
    {
        public string JdbcName { get; set; }

        public bool PrimaryKey { get; set; }

        public bool Required { get; set; }

        /// <summary>Whether the column's database type has a field type.</summary>
        public bool Supported { get; set; }

        public int Width { get; set; }

        /// <summary>The field that holds this one, if any.</summary>
        public string ParentName { get; set; }
    }

    /// <summary>A row read from a database, with the names of its columns.</summary>
    public class DataRow
    {
        public string[] ColumnNames { get; set; }

        public string[] ColumnValues { get; set; }
    }

    /// <summary>What a database reader reads: a table, view or SQL statement of a connection.</summary>
    [Serializable]
    public class JdbcDataSourceReaderConfiguration : DataSourceReaderConfiguration
    {
        /// <summary>The entity type of a stored procedure, which is not previewed.</summary>
        public const int STORED_PROCEDURE_ENTITY_TYPE = 8;

        public string DataSourceConnectionName { get; set; }

        /// <summary>The path of the table or view.</summary>
        public string DatabaseEntity { get; set; }

        /// <summary>The <see cref="DataSourceItemType"/> of the entity as a number.</summary>
        public int DatabaseEntityType { get; set; }

        public string Host { get; set; }

        public int Port { get; set; }

        public string Protocol { get; set; }

        public string WhereClause { get; set; }

        public string SQLStatement { get; set; }
    }

    /// <summary>What a database writer writes to, and how.</summary>
    [Serializable]
    public class JdbcDataSourceWriterConfiguration : DataSourceConfiguration
    {
        public string DataSourceConnectionName { get; set; }

        public string DatabaseEntity { get; set; }

        public int DatabaseEntityType { get; set; }

        public string Host { get; set; }

        public int Port { get; set; }

        public string Protocol { get; set; }

        public int OutputMode { get; set; }

        public int ProgressThreshold { get; set; }

        public bool TruncateTable { get; set; }

        public bool DropTable { get; set; }

        public int BatchCommitThreshold { get; set; }

        public int CommitBatchCount { get; set; }
    }

    /// <summary>A connection of the server, with its driver and options.</summary>
    public class DataSourceConnection
    {
        public string Name { get; set; }

        public string Id { get; set; }

        public List<DefinitionProperty> Options { get; set; }

        public DataSourceDriver DataSourceDriver { get; set; }
    }

    /// <summary>A database driver of the server.</summary>
    public class DataSourceDriver
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public bool ReadOnly { get; set; }

        public string JdbcDriverClassName { get; set; }

        public string ConnectionStringTemplate { get; set; }

        public List<DriverOption> DriverOptions { get; set; }

        public List<DataSourceDriverUrl> DriverUrls { get; set; }
    }

    /// <summary>An option of a driver and the token it takes in the connection string.</summary>
    public class DriverOption
    {
        public string Name { get; set; }

        public string Token { get; set; }
    }

    /// <summary>A URL of a driver.</summary>
    public class DataSourceDriverUrl
    {
        public string Url { get; set; }
    }

    /// <summary>A named value of a connection.</summary>
    public class DefinitionProperty
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
