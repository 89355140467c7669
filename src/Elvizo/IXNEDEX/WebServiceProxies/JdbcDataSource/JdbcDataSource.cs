namespace Elvizo.IXNEDEX.WebServiceProxies.JdbcDataSource
{
    /// <summary>What every data source configuration of the database service has: its fields.</summary>
    public class DataSourceConfiguration
    {
        public DataSourceConfigurationFields fields;
    }

    /// <summary>The fields of a configuration.</summary>
    public class DataSourceConfigurationFields
    {
        public JdbcField[] Items;
    }

    /// <summary>A configuration that reads a data source: from which record, how many, sorted how.</summary>
    public class DataSourceReaderConfiguration : DataSourceConfiguration
    {
        public int firstRecord;

        public int maxRows;

        public SortColumn[] sortColumns;
    }

    /// <summary>What a database reader reads: a table, view or SQL statement of a connection.</summary>
    public class JdbcDataSourceReaderConfiguration : DataSourceReaderConfiguration
    {
        public string dataSourceConnectionName;

        public string databaseEntity;

        public int databaseEntityType;

        public string host;

        public int port;

        public string protocol;

        public string whereClause;

        public string sqlStatement;
    }

    /// <summary>What a database writer writes to, and how.</summary>
    public class JdbcDataSourceWriterConfiguration : DataSourceConfiguration
    {
        public string dataSourceConnectionName;

        public string databaseEntity;

        public int databaseEntityType;

        public string host;

        public int port;

        public string protocol;

        public int outputMode;

        public int progressThreshold;

        public bool truncateTable;

        public bool dropTable;

        public int batchCommitThreshold;

        public int commitBatchCount;
    }

    /// <summary>A column of a table: its name in the flow and in the database, its type and width.</summary>
    public class JdbcField
    {
        public string name;

        public string type;

        public string jdbcName;

        public bool primaryKey;

        public bool required;

        public bool supported;

        public int width;
    }

    /// <summary>A column that the rows are sorted by.</summary>
    public class SortColumn
    {
        public string name;

        /// <summary>"ascending" or "descending".</summary>
        public string order;

        public string type;

        public trimType trim;

        public bool trimSpecified;
    }

    /// <summary>How the values of a sort column are trimmed before they are compared.</summary>
    public enum trimType
    {
        None,
        LeadingAndTrailing
    }

    /// <summary>A row read from a database: its column names and its values as text (null for SQL NULL).</summary>
    public class DataRow
    {
        public string[] columnNames;

        public string[] values;
    }
}
