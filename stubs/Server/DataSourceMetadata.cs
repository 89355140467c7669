// Stand-in for the server's data-source service: what a connection's database holds (schemas, tables, views, columns), read from its catalog through Npgsql.
using System;
using System.Collections.Generic;
using System.Linq;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Npgsql;

namespace Elvizo.IXNEDEX.SAL.Services
{
    /// <summary>What a caller means to do with the items it looks for: read them, or write to them.</summary>
    public enum DataSourceAccess
    {
        Read,
        Write
    }

    public partial class DataSourceService
    {
        /// <summary>The kind part of the path of the folder of tables of a schema ("/schema/TABLE").</summary>
        internal const string TableKind = "TABLE";

        /// <summary>The kind part of the path of the folder of views of a schema ("/schema/VIEW").</summary>
        internal const string ViewKind = "VIEW";

        /// <summary>
        /// The items below a path of the connection's database, whose names match the filter (a
        /// LIKE pattern; empty for all): for "" its schemas ("/schema"), for a schema its folders of
        /// tables and views ("/schema/TABLE", "/schema/VIEW"; no views for Write), for a folder
        /// its tables or views ("/schema/TABLE/name") that the user may read (or write).
        /// </summary>
        public DataSourceItemCollection FindDataSourceItems(string connectionName, string path, string filter, DataSourceAccess access)
        {
            string[] parts = Split(path);
            string pattern = string.IsNullOrEmpty(filter) ? "%" : filter;
            DataSourceItemCollection items = new DataSourceItemCollection();
            using (NpgsqlConnection database = Open(Connection(connectionName)))
            {
                if (parts.Length == 0)
                {
                    const string schemas = "SELECT nspname FROM pg_catalog.pg_namespace WHERE nspname NOT LIKE 'pg\\_%' AND nspname <> 'information_schema' AND nspname LIKE @filter AND has_schema_privilege(oid, 'USAGE') ORDER BY nspname";
                    foreach (string schema in Strings(database, schemas, new NpgsqlParameter("filter", pattern)))
                    {
                        items.Add(Item(DataSourceItem.DataSourceItemType.Container, schema, "/" + schema));
                    }
                }
                else if (parts.Length == 1)
                {
                    items.Add(Item(DataSourceItem.DataSourceItemType.Container, "Tables", "/" + parts[0] + "/" + TableKind));
                    if (access != DataSourceAccess.Write)
                    {
                        items.Add(Item(DataSourceItem.DataSourceItemType.Container, "Views", "/" + parts[0] + "/" + ViewKind));
                    }
                }
                else if (parts.Length == 2)
                {
                    bool views = Kind(parts[1]) == ViewKind;
                    const string entities = "SELECT c.relname FROM pg_catalog.pg_class c JOIN pg_catalog.pg_namespace n ON n.oid = c.relnamespace " +
                        "WHERE n.nspname = @schema AND c.relkind::text = ANY(@kinds) AND c.relname LIKE @filter AND has_table_privilege(c.oid, @privilege) ORDER BY c.relname";
                    IEnumerable<string> names = Strings(database, entities,
                        new NpgsqlParameter("schema", parts[0]),
                        new NpgsqlParameter("kinds", views ? new[] { "v", "m" } : new[] { "r", "p", "f" }),
                        new NpgsqlParameter("filter", pattern),
                        new NpgsqlParameter("privilege", access == DataSourceAccess.Write ? "INSERT" : "SELECT"));
                    foreach (string name in names)
                    {
                        items.Add(Item(views ? DataSourceItem.DataSourceItemType.View : DataSourceItem.DataSourceItemType.Table, name, "/" + parts[0] + "/" + parts[1] + "/" + name));
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// The table or view at the path ("/schema/TABLE/name") with its columns in their order:
        /// name, field type (or "unsupported"), width, primary key, NOT NULL. Throws when the
        /// database has no such table or view that the user sees.
        /// </summary>
        public DataSourceEntity GetEntityMetaData(string connectionName, string path)
        {
            EntityPath entity = EntityPath.Parse(path);
            const string columns = "SELECT c.column_name::text, c.data_type::text, c.character_maximum_length, CASE WHEN c.numeric_precision_radix = 10 THEN c.numeric_precision END, c.is_nullable = 'NO', " +
                "EXISTS (SELECT 1 FROM information_schema.table_constraints t JOIN information_schema.key_column_usage k " +
                "ON k.constraint_schema = t.constraint_schema AND k.constraint_name = t.constraint_name AND k.table_name = t.table_name " +
                "WHERE t.constraint_type = 'PRIMARY KEY' AND t.table_schema = c.table_schema AND t.table_name = c.table_name AND k.column_name = c.column_name) " +
                "FROM information_schema.columns c WHERE c.table_schema = @schema AND c.table_name = @table ORDER BY c.ordinal_position";
            DataSourceEntity result = new DataSourceEntity { name = path, type = entity.Kind };
            using (NpgsqlConnection database = Open(Connection(connectionName)))
            using (NpgsqlCommand command = new NpgsqlCommand(columns, database))
            {
                command.Parameters.AddWithValue("schema", entity.Schema);
                command.Parameters.AddWithValue("table", entity.Name);
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string type = FieldType(reader.GetString(1));
                        int width = reader.IsDBNull(2) ? (reader.IsDBNull(3) ? 0 : reader.GetInt32(3)) : reader.GetInt32(2);
                        result.fields.Add(new JdbcField
                        {
                            Name = reader.GetString(0),
                            jdbcName = reader.GetString(0),
                            Type = type,
                            supported = type != Unsupported,
                            width = width,
                            Required = reader.GetBoolean(4),
                            primaryKey = reader.GetBoolean(5),
                        });
                    }
                }
            }
            if (result.fields.Count == 0)
            {
                throw new ArgumentException("The connection '" + connectionName + "' has no table or view '" + path + "'.");
            }
            return result;
        }

        /// <summary>The string that quotes identifiers in the connection's database: '"' for all the drivers of this server.</summary>
        public string getQuoteIdentifier(string connectionName)
        {
            Connection(connectionName);
            return "\"";
        }

        /// <summary>The field type that a column of the database type has; "unsupported" for a type with none.</summary>
        internal static string FieldType(string databaseType)
        {
            switch (databaseType)
            {
                case "character varying":
                case "character":
                case "text":
                case "name":
                case "uuid":
                    return "string";
                case "smallint":
                case "integer":
                    return "integer";
                case "bigint":
                    return "long";
                case "real":
                    return "float";
                case "double precision":
                    return "double";
                case "numeric":
                    return "bigdecimal";
                case "boolean":
                    return "boolean";
                case "date":
                    return "date";
                case "time without time zone":
                case "time with time zone":
                    return "time";
                case "timestamp without time zone":
                case "timestamp with time zone":
                    return "datetime";
                default:
                    return Unsupported;
            }
        }

        internal const string Unsupported = "unsupported";

        /// <summary>The identifier quoted for SQL: in double quotes, its own double quotes doubled.</summary>
        internal static string Quote(string identifier)
        {
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>The stored connection of that name; throws when there is none.</summary>
        internal DataSourceConnection Connection(string connectionName)
        {
            DataSourceConnection connection = GetConnectionByName(connectionName);
            if (connection == null)
            {
                throw new ArgumentException("There is no connection named '" + connectionName + "'.");
            }
            return connection;
        }

        /// <summary>The parts of an item path: "/public/TABLE/orders" gives public, TABLE, orders.</summary>
        internal static string[] Split(string path)
        {
            return (path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>The kind part of a path in upper case; throws unless it is TABLE or VIEW.</summary>
        internal static string Kind(string kind)
        {
            string upper = kind.ToUpperInvariant();
            if (upper != TableKind && upper != ViewKind)
            {
                throw new ArgumentException("Not a kind of database entity: '" + kind + "'.");
            }
            return upper;
        }

        private static DataSourceItem Item(DataSourceItem.DataSourceItemType type, string label, string name)
        {
            return new DataSourceItem { type = type, label = label, name = name };
        }

        private static List<string> Strings(NpgsqlConnection database, string sql, params NpgsqlParameter[] parameters)
        {
            using (NpgsqlCommand command = new NpgsqlCommand(sql, database))
            {
                command.Parameters.AddRange(parameters);
                List<string> values = new List<string>();
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        values.Add(reader.GetString(0));
                    }
                }
                return values;
            }
        }
    }

    /// <summary>The path of a table or view: "/schema/TABLE/name" or "/schema/VIEW/name".</summary>
    internal class EntityPath
    {
        public string Schema;

        public string Kind;

        public string Name;

        /// <summary>The parts of the path; throws unless it names a table or view of a schema.</summary>
        public static EntityPath Parse(string path)
        {
            string[] parts = DataSourceService.Split(path);
            if (parts.Length < 3)
            {
                throw new ArgumentException("Not the path of a table or view: '" + path + "'.");
            }
            return new EntityPath { Schema = parts[0], Kind = DataSourceService.Kind(parts[1]), Name = string.Join("/", parts.Skip(2)) };
        }

        /// <summary>The entity for SQL: "schema"."name".</summary>
        public string Sql
        {
            get { return DataSourceService.Quote(Schema) + "." + DataSourceService.Quote(Name); }
        }
    }
}
