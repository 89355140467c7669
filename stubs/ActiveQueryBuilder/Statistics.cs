// Stand-in for the ActiveQueryBuilder control library: the query statistics, i.e. the database objects, output columns and fields a parsed query uses, matched against the metadata.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace ActiveDatabaseSoftware.ActiveQueryBuilder
{
    /// <summary>An object name as written in the query, given back with and without the dialect's quotes.</summary>
    public class QualifiedObjectName
    {
        private readonly string[] parts;
        private readonly BaseSyntaxProvider provider;

        internal QualifiedObjectName(string[] parts, BaseSyntaxProvider provider)
        {
            this.parts = parts;
            this.provider = provider;
        }

        /// <summary>Each part in the dialect's quotes, e.g. "public"."orders".</summary>
        public string QualifiedNameWithQuotes { get { return string.Join(".", parts.Select(p => provider.Quote(p))); } }
        /// <summary>The parts as plain names, e.g. public.orders.</summary>
        public string QualifiedNameWithoutQuotes { get { return string.Join(".", parts); } }

        public override string ToString() { return QualifiedNameWithoutQuotes; }
    }

    /// <summary>A database object named in a FROM clause, and its metadata object when the metadata container has it.</summary>
    public class StatisticsDatabaseObject
    {
        internal StatisticsDatabaseObject(QualifiedObjectName name, MetadataObject metadataObject)
        {
            ObjectName = name;
            MetadataObject = metadataObject;
        }

        public QualifiedObjectName ObjectName { get; private set; }
        public MetadataObject MetadataObject { get; private set; }
    }

    /// <summary>The row the column comes from in the query's column list; every select-list expression is selected for output.</summary>
    public class QueryColumnListItem
    {
        internal QueryColumnListItem() { Select = true; }

        public bool Select { get; private set; }
    }

    /// <summary>
    /// One column the query outputs: an expression of the select list (a * becomes the fields of its objects when the metadata has
    /// them). A plain column ([qualifier.]name) has the object it comes from (by alias, name or, unqualified, the only source or
    /// the source whose metadata has the field) and that field when the metadata has it.
    /// </summary>
    public class StatisticsOutputColumn
    {
        internal StatisticsOutputColumn() { }

        /// <summary>The expression as written.</summary>
        public string Expression { get; internal set; }
        /// <summary>The alias as written (quotes kept), or "".</summary>
        public string ColumnAlias { get; internal set; }
        /// <summary>The alias without quotes, else the field name of a plain column, else the expression.</summary>
        public string ColumnName { get; internal set; }
        /// <summary>The field name of a plain column, or "" for any other expression.</summary>
        public string FieldName { get; internal set; }
        /// <summary>The metadata field's type; DbType.Object when the field isn't known.</summary>
        public DbType FieldType { get; internal set; }
        public MetadataObject MetadataObject { get; internal set; }
        public MetadataField MetadataField { get; internal set; }
        public QueryColumnListItem QueryColumnListItem { get; internal set; }
    }

    /// <summary>A field of a database object that the query uses somewhere.</summary>
    public class StatisticsField
    {
        internal StatisticsField(MetadataField field) { MetadataField = field; }

        public MetadataField MetadataField { get; private set; }
    }

    public class StatisticsDatabaseObjectList : ReadOnlyCollection<StatisticsDatabaseObject>
    {
        internal StatisticsDatabaseObjectList(IList<StatisticsDatabaseObject> list) : base(list) { }
    }

    public class StatisticsOutputColumnList : ReadOnlyCollection<StatisticsOutputColumn>
    {
        internal StatisticsOutputColumnList(IList<StatisticsOutputColumn> list) : base(list) { }
    }

    public class StatisticsFieldList : ReadOnlyCollection<StatisticsField>
    {
        internal StatisticsFieldList(IList<StatisticsField> list) : base(list) { }
    }

    /// <summary>
    /// What the query uses, worked out from the parsed SQL and the metadata as they are when it is read:
    /// UsedDatabaseObjects, every object of every FROM (joins, join groups, derived tables and union parts included), each once,
    /// in order; OutputColumns, the first SELECT's select list; UsedDatabaseObjectFields, the known metadata fields the query
    /// uses, the output columns' first, then those in the other expressions and the WHERE clauses, each once.
    /// </summary>
    public class QueryStatistics
    {
        private static readonly Regex PlainName = new Regex("^[A-Za-z_][A-Za-z0-9_$#@]*$");

        public StatisticsDatabaseObjectList UsedDatabaseObjects { get; private set; }
        public StatisticsOutputColumnList OutputColumns { get; private set; }
        public StatisticsFieldList UsedDatabaseObjectFields { get; private set; }

        private readonly MetadataContainer metadata;
        private readonly BaseSyntaxProvider provider;

        internal QueryStatistics(SqlQuery query, MetadataContainer metadata, BaseSyntaxProvider provider)
        {
            this.metadata = metadata;
            this.provider = provider;

            var objects = new List<StatisticsDatabaseObject>();
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (SqlSelect part in query.Parts)
                foreach (SqlSource source in part.ObjectSources())
                    if (seen.Add(string.Join("\u0001", source.NameParts)))
                        objects.Add(new StatisticsDatabaseObject(new QualifiedObjectName(source.NameParts, provider), Meta(source)));
            UsedDatabaseObjects = new StatisticsDatabaseObjectList(objects);

            var columns = new List<StatisticsOutputColumn>();
            if (query.First != null)
                foreach (SqlSelectItem item in query.First.Items) AddOutputColumns(query.First, item, columns);
            OutputColumns = new StatisticsOutputColumnList(columns);

            var fields = new List<MetadataField>();
            foreach (StatisticsOutputColumn column in columns)
                if (column.MetadataField != null && !fields.Contains(column.MetadataField)) fields.Add(column.MetadataField);
            foreach (SqlSelect part in query.Parts)
            {
                foreach (SqlColumnRef reference in part.Items.SelectMany(i => i.UsedColumns).Concat(part.WhereColumns))
                {
                    if (reference.IsStar) continue;
                    MetadataField field = FieldOf(Meta(SourceOf(part, reference)), reference.Field);
                    if (field != null && !fields.Contains(field)) fields.Add(field);
                }
            }
            UsedDatabaseObjectFields = new StatisticsFieldList(fields.Select(f => new StatisticsField(f)).ToList());
        }

        private void AddOutputColumns(SqlSelect part, SqlSelectItem item, List<StatisticsOutputColumn> columns)
        {
            SqlColumnRef column = item.Column;
            if (column != null && column.IsStar)
            {
                List<SqlSource> sources = column.Qualifier.Length == 0 ? part.Sources : new List<SqlSource> { SourceOf(part, column) };
                var expanded = new List<StatisticsOutputColumn>();
                foreach (SqlSource source in sources)
                {
                    MetadataObject mo = Meta(source);
                    if (mo == null || mo.Items.Fields.Count == 0) { expanded = null; break; }
                    foreach (MetadataField f in mo.Items.Fields)
                        expanded.Add(NewColumn(QualifierOf(source) + "." + QuoteIfNeeded(f.Name), string.Empty, f.Name, f.Name, mo, f));
                }
                if (expanded != null && expanded.Count > 0) columns.AddRange(expanded);
                else columns.Add(NewColumn(item.Expression, item.AliasText, item.Alias.Length > 0 ? item.Alias : item.Expression, "*", null, null));
            }
            else if (column != null)
            {
                MetadataObject mo = Meta(SourceOf(part, column));
                columns.Add(NewColumn(item.Expression, item.AliasText, item.Alias.Length > 0 ? item.Alias : column.Field, column.Field, mo, FieldOf(mo, column.Field)));
            }
            else
            {
                columns.Add(NewColumn(item.Expression, item.AliasText, item.Alias.Length > 0 ? item.Alias : item.Expression, string.Empty, null, null));
            }
        }

        private static StatisticsOutputColumn NewColumn(string expression, string alias, string name, string field, MetadataObject mo, MetadataField mf)
        {
            return new StatisticsOutputColumn
            {
                Expression = expression,
                ColumnAlias = alias ?? string.Empty,
                ColumnName = name,
                FieldName = field,
                FieldType = mf != null ? mf.FieldType : DbType.Object,
                MetadataObject = mo,
                MetadataField = mf,
                QueryColumnListItem = new QueryColumnListItem(),
            };
        }

        /// <summary>The FROM source a column belongs to, or null.</summary>
        private SqlSource SourceOf(SqlSelect part, SqlColumnRef column)
        {
            string[] q = column.Qualifier;
            if (q.Length == 1)
            {
                SqlSource byAlias = part.Sources.FirstOrDefault(s => string.Equals(s.Alias, q[0], StringComparison.OrdinalIgnoreCase));
                if (byAlias != null) return byAlias;
            }
            if (q.Length > 0)
                return part.Sources.FirstOrDefault(s => s.NameParts != null && s.NameParts.Length >= q.Length
                    && q.Select((p, i) => string.Equals(p, s.NameParts[s.NameParts.Length - q.Length + i], StringComparison.OrdinalIgnoreCase)).All(b => b));
            if (part.Sources.Count == 1) return part.Sources[0];
            return part.Sources.FirstOrDefault(s => FieldOf(Meta(s), column.Field) != null);
        }

        private MetadataObject Meta(SqlSource source)
        {
            return source == null || source.NameParts == null ? null : metadata.Find<MetadataObject>(source.NameParts);
        }

        private static MetadataField FieldOf(MetadataObject mo, string name)
        {
            if (mo == null || name == null) return null;
            return mo.Items.OfType<MetadataField>().FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        private string QualifierOf(SqlSource source)
        {
            if (source.Alias.Length > 0) return QuoteIfNeeded(source.Alias);
            return string.Join(".", source.NameParts.Select(QuoteIfNeeded));
        }

        private string QuoteIfNeeded(string name)
        {
            return PlainName.IsMatch(name) && !SqlParser.IsReserved(name) ? name : provider.Quote(name);
        }
    }
}
