// Stand-in for the server's database reader service: the SELECT of a database reader's configuration, its rows, the tables that writers create and the rows they write, run through Npgsql.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Elvizo.IXNEDEX.WebServiceProxies.JdbcDataSource;
using Npgsql;
using NpgsqlTypes;

namespace Elvizo.IXNEDEX.SAL.Services
{
    public class JdbcDataSourceService
    {
        /// <summary>The most rows that a read returns when its configuration sets no row count.</summary>
        private const int DefaultMaxRows = 100;

        private readonly DataSourceService dataSources = new DataSourceService();

        /// <summary>
        /// The rows that the configuration reads, from its first record on (1 for the first; 0 too),
        /// at most its row count (or <see cref="DefaultMaxRows"/>); values as text, null for NULL.
        /// </summary>
        public DataRow[] ReadJdbcRecords(JdbcDataSourceReaderConfiguration config)
        {
            if (config == null)
            {
                throw new ArgumentNullException("config");
            }
            string sql = "SELECT * FROM (" + getSqlStatement(config) + ") AS records LIMIT @limit OFFSET @offset";
            List<DataRow> rows = new List<DataRow>();
            using (NpgsqlConnection database = dataSources.Open(dataSources.Connection(config.dataSourceConnectionName)))
            using (NpgsqlCommand command = new NpgsqlCommand(sql, database))
            {
                command.Parameters.AddWithValue("limit", config.maxRows > 0 ? config.maxRows : DefaultMaxRows);
                command.Parameters.AddWithValue("offset", Math.Max(0, config.firstRecord - 1));
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    string[] names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
                    while (reader.Read())
                    {
                        string[] values = new string[reader.FieldCount];
                        for (int i = 0; i < values.Length; i++)
                        {
                            values[i] = reader.IsDBNull(i) ? null : Text(reader.GetValue(i), reader.GetDataTypeName(i));
                        }
                        rows.Add(new DataRow { columnNames = names, values = values });
                    }
                }
            }
            return rows.ToArray();
        }

        /// <summary>
        /// The SELECT that the configuration reads: its SQL statement as given, or else its fields
        /// (each database column named as its field; all columns without fields) from its table
        /// or view, with its WHERE clause, in the order of its sort columns.
        /// </summary>
        public string getSqlStatement(JdbcDataSourceReaderConfiguration config)
        {
            if (config == null)
            {
                throw new ArgumentNullException("config");
            }
            if (!string.IsNullOrWhiteSpace(config.sqlStatement))
            {
                return config.sqlStatement.Trim().TrimEnd(';');
            }
            EntityPath entity = EntityPath.Parse(config.databaseEntity);
            JdbcField[] fields = config.fields != null && config.fields.Items != null ? config.fields.Items : new JdbcField[0];
            StringBuilder sql = new StringBuilder("SELECT ");
            sql.Append(fields.Length == 0 ? "*" : string.Join(", ", fields.Select(Column)));
            sql.Append(" FROM ").Append(entity.Sql);
            if (!string.IsNullOrWhiteSpace(config.whereClause))
            {
                string where = config.whereClause.Trim();
                if (where.StartsWith("WHERE ", StringComparison.OrdinalIgnoreCase))
                {
                    where = where.Substring(6);
                }
                sql.Append(" WHERE ").Append(where);
            }
            if (config.sortColumns != null && config.sortColumns.Length > 0)
            {
                sql.Append(" ORDER BY ").Append(string.Join(", ", config.sortColumns.Select(c => Sort(c, fields))));
            }
            return sql.ToString();
        }

        /// <summary>
        /// Creates the table that the writer configuration writes to, with a column per field of
        /// the field's database type (the table is dropped first when the configuration says so).
        /// 1 when it made the table, 0 when the table was there already.
        /// </summary>
        public int createDataSourceEntity(JdbcDataSourceWriterConfiguration config)
        {
            if (config == null)
            {
                throw new ArgumentNullException("config");
            }
            EntityPath entity = EntityPath.Parse(config.databaseEntity);
            JdbcField[] fields = config.fields != null && config.fields.Items != null ? config.fields.Items : new JdbcField[0];
            if (fields.Length == 0)
            {
                throw new ArgumentException("A table needs at least one field.");
            }
            using (NpgsqlConnection database = dataSources.Open(dataSources.Connection(config.dataSourceConnectionName)))
            {
                if (config.dropTable)
                {
                    Execute(database, "DROP TABLE IF EXISTS " + entity.Sql);
                }
                using (NpgsqlCommand exists = new NpgsqlCommand("SELECT to_regclass(@name) IS NOT NULL", database))
                {
                    exists.Parameters.AddWithValue("name", entity.Sql);
                    if ((bool)exists.ExecuteScalar())
                    {
                        return 0;
                    }
                }
                IEnumerable<string> columns = fields.Select(f => DataSourceService.Quote(ColumnName(f)) + " " + DatabaseType(f) + (f.primaryKey ? " PRIMARY KEY" : f.required ? " NOT NULL" : string.Empty));
                Execute(database, "CREATE TABLE " + entity.Sql + " (" + string.Join(", ", columns) + ")");
                return 1;
            }
        }

        /// <summary>
        /// Writes the rows (a value per field of the writer configuration, null for NULL) into its
        /// table by its output mode: 0 inserts, 1 updates the rows whose primary-key fields hold
        /// the row's values, 2 updates or else inserts. The table is made again first when the
        /// configuration drops it, or emptied when it truncates it; batchCommitThreshold rows go
        /// into a commit, commitBatchCount rows into one command. Tells each commit's count of
        /// rows written (an update that finds no row writes none); throws with the database's message.
        /// </summary>
        public void WriteJdbcRecords(JdbcDataSourceWriterConfiguration config, IEnumerable<string[]> rows, Action<int> committed)
        {
            EntityPath entity = EntityPath.Parse(config.databaseEntity);
            JdbcField[] fields = config.fields != null && config.fields.Items != null ? config.fields.Items : new JdbcField[0];
            if (config.outputMode != 0 && !fields.Any(f => f.primaryKey))
            {
                throw new ArgumentException("Update needs a field marked primary key.");
            }
            if (config.dropTable)
            {
                createDataSourceEntity(config);
            }
            Func<string, string> statement = prefix =>
            {
                string[] values = fields.Select((f, i) => "@" + prefix + i).ToArray();
                string[] set = fields.Select((f, i) => DataSourceService.Quote(ColumnName(f)) + " = " + values[i]).ToArray();
                string insert = "INSERT INTO " + entity.Sql + " (" + string.Join(", ", fields.Select(f => DataSourceService.Quote(ColumnName(f)))) + ") SELECT " + string.Join(", ", values);
                string update = "UPDATE " + entity.Sql + " SET " + string.Join(", ", set) + " WHERE " + string.Join(" AND ", set.Where((s, i) => fields[i].primaryKey));
                return config.outputMode == 0 ? insert : config.outputMode == 1 ? update : "WITH updated AS (" + update + " RETURNING 1) " + insert + " WHERE NOT EXISTS (SELECT 1 FROM updated)";
            };
            List<string[]> all = rows.ToList();
            int commitSize = Math.Max(1, config.batchCommitThreshold);
            int batchSize = Math.Max(1, config.commitBatchCount);
            using (NpgsqlConnection database = dataSources.Open(dataSources.Connection(config.dataSourceConnectionName)))
            {
                if (config.truncateTable)
                {
                    Execute(database, "TRUNCATE TABLE " + entity.Sql);
                }
                for (int start = 0; start < all.Count; start += commitSize)
                {
                    List<string[]> commit = all.GetRange(start, Math.Min(commitSize, all.Count - start));
                    using (NpgsqlTransaction transaction = database.BeginTransaction())
                    {
                        int written = 0;
                        for (int first = 0; first < commit.Count; first += batchSize)
                        {
                            List<string[]> batch = commit.GetRange(first, Math.Min(batchSize, commit.Count - first));
                            using (NpgsqlCommand command = new NpgsqlCommand(string.Join("; ", batch.Select((r, i) => statement("r" + i + "_"))), database, transaction))
                            {
                                for (int r = 0; r < batch.Count; r++)
                                {
                                    // Sent untyped, so that the database reads each value as its column's type.
                                    command.Parameters.AddRange(batch[r].Select((v, i) => new NpgsqlParameter("r" + r + "_" + i, NpgsqlDbType.Unknown) { Value = (object)v ?? DBNull.Value }).ToArray());
                                }
                                command.ExecuteNonQuery();
                                written += config.outputMode == 2 ? batch.Count : command.Statements.Count(s => s.Rows > 0);
                            }
                        }
                        transaction.Commit();
                        committed(written);
                    }
                }
            }
        }

        private static void Execute(NpgsqlConnection database, string sql)
        {
            using (NpgsqlCommand command = new NpgsqlCommand(sql, database))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>The column of a field, named as the field: "jdbcName" AS "name".</summary>
        private static string Column(JdbcField field)
        {
            string column = DataSourceService.Quote(ColumnName(field));
            return string.IsNullOrEmpty(field.name) || field.name == ColumnName(field) ? column : column + " AS " + DataSourceService.Quote(field.name);
        }

        private static string ColumnName(JdbcField field)
        {
            return string.IsNullOrEmpty(field.jdbcName) ? field.name : field.jdbcName;
        }

        /// <summary>A sort column for ORDER BY: the database column of the field of that name (or the column of that name).</summary>
        private static string Sort(SortColumn column, JdbcField[] fields)
        {
            JdbcField field = fields.FirstOrDefault(f => f.name == column.name);
            string name = DataSourceService.Quote(field != null ? ColumnName(field) : column.name);
            if (column.trimSpecified && column.trim == trimType.LeadingAndTrailing)
            {
                name = "btrim(" + name + "::text)";
            }
            return name + (string.Equals(column.order, "descending", StringComparison.OrdinalIgnoreCase) ? " DESC" : " ASC");
        }

        /// <summary>The database type of a field's type; text for a type it doesn't know.</summary>
        private static string DatabaseType(JdbcField field)
        {
            switch (field.type)
            {
                case "string":
                    return field.width > 0 ? "varchar(" + field.width.ToString(CultureInfo.InvariantCulture) + ")" : "text";
                case "integer":
                    return "integer";
                case "long":
                    return "bigint";
                case "float":
                    return "real";
                case "double":
                    return "double precision";
                case "bigdecimal":
                    return "numeric";
                case "boolean":
                    return "boolean";
                case "date":
                    return "date";
                case "time":
                    return "time";
                case "datetime":
                    return "timestamp";
                default:
                    return "text";
            }
        }

        /// <summary>A value as text: numbers and times in the invariant culture, dates as yyyy-MM-dd.</summary>
        private static string Text(object value, string databaseType)
        {
            if (value is DateTime)
            {
                DateTime time = (DateTime)value;
                return time.ToString(databaseType == "date" ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture).TrimEnd('.');
            }
            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }
            if (value is byte[])
            {
                return BitConverter.ToString((byte[])value).Replace("-", string.Empty);
            }
            IFormattable formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }
    }
}
