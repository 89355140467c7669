// Stand-in for the ActiveQueryBuilder control library: the query builder control, a UserControl holding the SQL text (shown in a text box, its objects in a list) with its parsed query and metadata.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ActiveDatabaseSoftware.ActiveQueryBuilder
{
    /// <summary>The pane of the query builder whose context menu is about to open.</summary>
    public enum ControlOwner { SqlTextPane, UsedObjectsPane }

    /// <summary>Raised before a context menu opens; the handler may change its items (a menu left empty is not shown).</summary>
    public delegate void PopupMenuEventHandler(Control control, ControlOwner controlOwner, ContextMenuStrip menu);

    /// <summary>The SQL text could not be read, or an object could not be added.</summary>
    public class QueryBuilderException : Exception
    {
        public QueryBuilderException(string message) : base(message) { }
        public QueryBuilderException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>A piece of SQL given to an AST node could not be read.</summary>
    public class AstException : Exception
    {
        public AstException(string message) : base(message) { }
        public AstException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>The dialect SQL pieces are read in.</summary>
    public class BaseSQLContext
    {
        internal BaseSQLContext(BaseSyntaxProvider provider) { SyntaxProvider = provider; }

        /// <summary>A context reading in the same dialect as <paramref name="source"/>.</summary>
        public BaseSQLContext(BaseSQLContext source) { SyntaxProvider = source != null ? source.SyntaxProvider : new AutoSyntaxProvider(); }

        internal BaseSyntaxProvider SyntaxProvider { get; private set; }
    }

    /// <summary>
    /// One identifier read from text: Token is the name without its quotes when the text is a single plain or quoted name, or
    /// the trimmed text as it is otherwise. Text with an unterminated quote or comment throws AstException.
    /// </summary>
    public class AstToken
    {
        public AstToken(BaseSQLContext context, string text)
        {
            string trimmed = (text ?? string.Empty).Trim();
            List<SqlToken> tokens;
            try
            {
                tokens = SqlParser.Tokenize(trimmed);
            }
            catch (QueryBuilderException e)
            {
                throw new AstException(e.Message, e);
            }
            Token = tokens.Count == 1 && (tokens[0].Kind == SqlTokenKind.Word || tokens[0].Kind == SqlTokenKind.QuotedName) ? tokens[0].Value : trimmed;
        }

        public string Token { get; private set; }
    }

    /// <summary>The data sources of a SELECT.</summary>
    public class FromClause
    {
        private readonly QueryBuilder owner;

        internal FromClause(QueryBuilder owner) { this.owner = owner; }

        /// <summary>The FROM clause's text as written (its objects with their aliases, joins and conditions), or "".</summary>
        public string DataSourceName { get { return owner.ActivePart != null ? owner.ActivePart.FromText : string.Empty; } }
    }

    /// <summary>
    /// The SELECT being edited: the first part of the query (the only one unless UNION, EXCEPT or INTERSECT join several).
    /// Its texts are those of the SQL last set; all are "" when there is none.
    /// </summary>
    public class UnionSubQuery
    {
        private readonly QueryBuilder owner;

        internal UnionSubQuery(QueryBuilder owner)
        {
            this.owner = owner;
            FromClause = new FromClause(owner);
        }

        /// <summary>The select list as written, without SELECT, DISTINCT or TOP.</summary>
        public string SelectListString { get { return owner.ActivePart != null ? owner.ActivePart.SelectListText : string.Empty; } }
        public FromClause FromClause { get; private set; }
        /// <summary>The WHERE condition as written, without WHERE.</summary>
        public string WhereClauseString { get { return owner.ActivePart != null ? owner.ActivePart.WhereText : string.Empty; } }

        /// <summary>
        /// Adds a database object (a written name, e.g. "s"."t") to the FROM clause, with the alias given or, when the object is
        /// there already, a new one; an empty query becomes SELECT * FROM it. There are no foreign keys here, so no join
        /// condition is added. The SQL is rewritten and SQLUpdated raised.
        /// </summary>
        public void AddObjectWithFK(string objectName, string alias)
        {
            owner.AddObject(objectName, alias);
        }

        /// <summary>As AddObjectWithFK; the position is where it was dropped on the design pane, which the stand-in has not.</summary>
        public void AddObjectWithFKAt(string objectName, Point point, string alias)
        {
            owner.AddObject(objectName, alias);
        }
    }

    /// <summary>A query or subquery; the stand-in has one, the whole query.</summary>
    public class SubQuery
    {
        internal SubQuery(QueryBuilder owner) { ActiveUnionSubquery = new UnionSubQuery(owner); }

        public UnionSubQuery ActiveUnionSubquery { get; private set; }
    }

    /// <summary>
    /// The query builder. It holds SQL text: setting SQL reads it as a SELECT statement (throwing QueryBuilderException, and
    /// keeping the SQL it had, when it can't), raises SQLUpdated, and shows the text and the objects it uses. QueryStatistics
    /// tells the objects, output columns and fields used, matched against what the caller added to MetadataContainer.
    /// There is no visual designer: objects are added with Query.ActiveUnionSubquery.AddObjectWithFK.
    /// </summary>
    public class QueryBuilder : UserControl
    {
        private readonly TextBox sqlBox;
        private readonly ListBox objectsBox;
        private string sql = string.Empty;
        private SqlQuery parsed = SqlQuery.Empty;
        private int parseVersion;
        private BaseSyntaxProvider syntaxProvider = new AutoSyntaxProvider();
        private QueryStatistics statistics;
        private int statisticsParse = -1, statisticsMetadata = -1;
        private BaseSyntaxProvider statisticsProvider;

        public QueryBuilder()
        {
            MetadataContainer = new MetadataContainer();
            Query = new SubQuery(this);
            AddObjectFormOptions = new AddObjectFormOptions();
            DatabaseSchemaTreeOptions = new DatabaseSchemaTreeOptions();
            DataSourceOptions = new DataSourceOptions();
            DesignPaneOptions = new DesignPaneOptions();
            MetadataLoadingOptions = new MetadataLoadingOptions();
            MetadataStructureOptions = new MetadataStructureOptions();
            PanesConfigurationOptions = new PanesConfigurationOptions();
            QueryColumnListOptions = new QueryColumnListOptions();
            QueryStructureTreeOptions = new QueryStructureTreeOptions();
            SQLGenerationOptions = new SQLGenerationOptions();

            sqlBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Name = "sqlText" };
            objectsBox = new ListBox { Dock = DockStyle.Right, Width = 200, IntegralHeight = false, Name = "usedObjects" };
            SetUpPane(sqlBox, ControlOwner.SqlTextPane, "Copy", () => sqlBox.SelectionLength > 0 ? sqlBox.SelectedText : sqlBox.Text);
            SetUpPane(objectsBox, ControlOwner.UsedObjectsPane, "Copy Name", () => objectsBox.SelectedItem as string ?? string.Empty);
            Controls.Add(sqlBox);
            Controls.Add(objectsBox);
            AllowDrop = true;
            Size = new Size(400, 300);
        }

        /// <summary>Raised after SQL was set or an object added.</summary>
        public event EventHandler SQLUpdated;
        /// <summary>Raised before a pane's context menu opens.</summary>
        public event PopupMenuEventHandler ValidateContextMenu;

        /// <summary>The SQL text as it was set ("" for none).</summary>
        [DefaultValue("")]
        public string SQL
        {
            get { return sql; }
            set
            {
                string text = value ?? string.Empty;
                SqlQuery query = text.Trim().Length == 0 ? SqlQuery.Empty : SqlParser.Parse(text);
                sql = text;
                parsed = query;
                parseVersion++;
                ShowQuery();
                SQLUpdated?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The dialect; it gives the quotes of QualifiedNameWithQuotes and GetQuotedString-style names.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseSyntaxProvider SyntaxProvider
        {
            get { return syntaxProvider; }
            set { syntaxProvider = value ?? new AutoSyntaxProvider(); }
        }

        [Browsable(false)]
        public MetadataContainer MetadataContainer { get; private set; }

        /// <summary>What the query uses, as of the SQL and metadata now.</summary>
        [Browsable(false)]
        public QueryStatistics QueryStatistics
        {
            get
            {
                if (statistics == null || statisticsParse != parseVersion || statisticsMetadata != MetadataContainer.Version || statisticsProvider != syntaxProvider)
                {
                    statistics = new QueryStatistics(parsed, MetadataContainer, syntaxProvider);
                    statisticsParse = parseVersion;
                    statisticsMetadata = MetadataContainer.Version;
                    statisticsProvider = syntaxProvider;
                }
                return statistics;
            }
        }

        /// <summary>The whole query.</summary>
        [Browsable(false)]
        public SubQuery Query { get; private set; }

        /// <summary>The subquery being edited: always the whole query here.</summary>
        [Browsable(false)]
        public SubQuery ActiveSubQuery { get { return Query; } }

        /// <summary>A context in the current dialect.</summary>
        [Browsable(false)]
        public BaseSQLContext SQLContext { get { return new BaseSQLContext(syntaxProvider); } }

        /// <summary>Kept as set: the stand-in never connects to a database.</summary>
        public bool OfflineMode { get; set; }

        public AddObjectFormOptions AddObjectFormOptions { get; private set; }
        public DatabaseSchemaTreeOptions DatabaseSchemaTreeOptions { get; private set; }
        public DataSourceOptions DataSourceOptions { get; private set; }
        public DesignPaneOptions DesignPaneOptions { get; private set; }
        public MetadataLoadingOptions MetadataLoadingOptions { get; private set; }
        public MetadataStructureOptions MetadataStructureOptions { get; private set; }
        public PanesConfigurationOptions PanesConfigurationOptions { get; private set; }
        public QueryColumnListOptions QueryColumnListOptions { get; private set; }
        public QueryStructureTreeOptions QueryStructureTreeOptions { get; private set; }
        public SQLGenerationOptions SQLGenerationOptions { get; private set; }

        internal SqlSelect ActivePart { get { return parsed.First; } }

        internal void AddObject(string objectName, string alias)
        {
            if (string.IsNullOrWhiteSpace(objectName)) throw new QueryBuilderException("No object name given.");
            string name = objectName.Trim();
            string[] parts = SqlParser.SplitName(name);
            if (parts.Any(p => p.Length == 0)) throw new QueryBuilderException("Can't read the object name \"" + name + "\".");
            alias = (alias ?? string.Empty).Trim();

            SqlSelect part = ActivePart;
            if (alias.Length == 0 && part != null)
            {
                bool present = part.ObjectSources().Any(s => s.NameParts.Length == parts.Length
                    && s.NameParts.Zip(parts, (a, b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase)).All(x => x));
                if (present)
                {
                    string last = parts[parts.Length - 1];
                    int n = 1;
                    while (part.Sources.Any(s => string.Equals(s.Alias, last + n, StringComparison.OrdinalIgnoreCase))) n++;
                    alias = syntaxProvider.Quote(last + n);
                }
            }
            string source = name + (alias.Length > 0 ? " " + alias : string.Empty);

            if (part == null) SQL = "SELECT *" + Environment.NewLine + "FROM " + source;
            else if (part.HasFrom) SQL = sql.Insert(part.FromInsertAt, ", " + source);
            else SQL = sql.Insert(part.FromInsertAt, Environment.NewLine + "FROM " + source);
        }

        private void ShowQuery()
        {
            sqlBox.Text = sql.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            objectsBox.BeginUpdate();
            objectsBox.Items.Clear();
            foreach (SqlSelect part in parsed.Parts)
                foreach (SqlSource source in part.ObjectSources())
                    objectsBox.Items.Add(string.Join(".", source.NameParts) + (source.Alias.Length > 0 ? " (" + source.Alias + ")" : string.Empty));
            objectsBox.EndUpdate();
        }

        /// <summary>Gives a pane its context menu (one item, raising ValidateContextMenu first) and passes its drag events on to this control.</summary>
        private void SetUpPane(Control pane, ControlOwner owner, string copyText, Func<string> textToCopy)
        {
            var menu = new ContextMenuStrip();
            menu.Opening += (s, e) =>
            {
                menu.Items.Clear();
                menu.Items.Add(copyText, null, (s2, e2) =>
                {
                    string text = textToCopy();
                    if (text.Length > 0) Clipboard.SetText(text);
                });
                ValidateContextMenu?.Invoke(pane, owner, menu);
                e.Cancel = menu.Items.Count == 0;
            };
            pane.ContextMenuStrip = menu;
            pane.AllowDrop = true;
            pane.DragEnter += (s, e) => OnDragEnter(e);
            pane.DragOver += (s, e) => OnDragOver(e);
            pane.DragLeave += (s, e) => OnDragLeave(e);
            pane.DragDrop += (s, e) => OnDragDrop(e);
        }
    }
}
