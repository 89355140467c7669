// Stand-in for the stage plug-ins that the server installs: the database source, the database SQL source and the database sink, whose settings views are the host's database settings controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Elvizo.IXNEDEX.Controls.Database;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.System;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.Utilities;
using Elvizo.IXNEDEX.VisualQueryBuilder;
using DataRow = System.Data.DataRow;
using EditorButton = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.EditorButton;
using EditorButtons = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.EditorButtons;
using EditorResult = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.EditorResult;
using Field = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile.Field;

namespace Elvizo.IXNEDEX.PlugIns.Stages
{
    /// <summary>
    /// The settings of a database stage: &lt;database connection entity entity-type where sql
    /// output-mode truncate drop batch-commit-threshold commit-batch-count&gt; with a &lt;field
    /// name jdbc-name type width primary-key&gt; per included field; null until configured.
    /// </summary>
    public abstract class DatabaseStageModel : BaseModel, IStageSettings, IDynamicMetadata, IConsumableMetadata
    {
        protected DatabaseStageModel()
        {
            Configuration = new JdbcDataSourceReaderConfiguration { Fields = new Field[0], DatabaseEntityType = -1 };
        }

        /// <summary>The table or query the stage reads or writes, with its included fields.</summary>
        public JdbcDataSourceReaderConfiguration Configuration { get; set; }

        public int OutputMode { get; set; }

        public bool TruncateTable { get; set; }

        public bool DropTable { get; set; }

        public long BatchCommitThreshold { get; set; } = 1;

        public int CommitBatchCount { get; set; } = 1;

        public string Settings
        {
            get
            {
                JdbcDataSourceReaderConfiguration c = Configuration;
                if (string.IsNullOrEmpty(c.DataSourceConnectionName))
                {
                    return null;
                }
                return new XElement("database",
                    new XAttribute("connection", c.DataSourceConnectionName),
                    new XAttribute("entity", c.DatabaseEntity ?? string.Empty),
                    new XAttribute("entity-type", c.DatabaseEntityType),
                    new XAttribute("where", c.WhereClause ?? string.Empty),
                    new XAttribute("sql", c.SQLStatement ?? string.Empty),
                    new XAttribute("output-mode", OutputMode),
                    new XAttribute("truncate", TruncateTable),
                    new XAttribute("drop", DropTable),
                    new XAttribute("batch-commit-threshold", BatchCommitThreshold),
                    new XAttribute("commit-batch-count", CommitBatchCount),
                    (c.Fields ?? new Field[0]).OfType<JdbcField>().Select(f => new XElement("field",
                        new XAttribute("name", f.Name ?? string.Empty),
                        new XAttribute("jdbc-name", f.JdbcName ?? string.Empty),
                        new XAttribute("type", f.Type ?? string.Empty),
                        new XAttribute("width", f.Width),
                        new XAttribute("primary-key", f.PrimaryKey)))).ToString();
            }
            set
            {
                XElement s = string.IsNullOrEmpty(value) ? null : XElement.Parse(value);
                Configuration = new JdbcDataSourceReaderConfiguration
                {
                    DataSourceConnectionName = s == null ? null : (string)s.Attribute("connection"),
                    DatabaseEntity = s == null ? null : (string)s.Attribute("entity"),
                    DatabaseEntityType = s == null ? -1 : (int?)s.Attribute("entity-type") ?? -1,
                    WhereClause = s == null ? null : (string)s.Attribute("where"),
                    SQLStatement = s == null ? null : (string)s.Attribute("sql"),
                    Fields = s == null ? new Field[0] : s.Elements("field").Select(f => (Field)new JdbcField
                    {
                        Name = (string)f.Attribute("name"),
                        JdbcName = (string)f.Attribute("jdbc-name"),
                        Type = (string)f.Attribute("type"),
                        Width = (int?)f.Attribute("width") ?? 0,
                        PrimaryKey = (bool?)f.Attribute("primary-key") ?? false,
                        Supported = true
                    }).ToArray()
                };
                OutputMode = s == null ? 0 : (int?)s.Attribute("output-mode") ?? 0;
                TruncateTable = s != null && ((bool?)s.Attribute("truncate") ?? false);
                DropTable = s != null && ((bool?)s.Attribute("drop") ?? false);
                BatchCommitThreshold = s == null ? 1 : (long?)s.Attribute("batch-commit-threshold") ?? 1;
                CommitBatchCount = s == null ? 1 : (int?)s.Attribute("commit-batch-count") ?? 1;
            }
        }

        /// <summary>A source's output is made here, not taken from an input.</summary>
        public bool ConsumeInput
        {
            get { return true; }
        }

        public abstract IList GetInputMetadata(int portIndex);

        public abstract IList GetOutputMetadata(int portIndex);

        /// <summary>The included fields as the stage's fields, by their stage names and types.</summary>
        protected IList IncludedFields
        {
            get
            {
                var fields = new ArrayList();
                foreach (JdbcField included in (Configuration.Fields ?? new Field[0]).OfType<JdbcField>())
                {
                    fields.Add(new EnterpriseServer.PlugInSDK.Base.Field(included.Name, new SimpleFieldType(string.IsNullOrEmpty(included.Type) ? "string" : included.Type)));
                }
                return fields;
            }
        }

        public override object Clone()
        {
            var clone = (DatabaseStageModel)MemberwiseClone();
            clone.Settings = Settings;
            return clone;
        }
    }

    /// <summary>Reads the included fields of a table or view of a database connection, where the where clause holds.</summary>
    public class DatabaseSourceModel : DatabaseStageModel
    {
        public override IList GetInputMetadata(int portIndex)
        {
            return null;
        }

        public override IList GetOutputMetadata(int portIndex)
        {
            return portIndex == 0 ? IncludedFields : new ArrayList();
        }
    }

    /// <summary>Reads the rows of a SELECT statement on a database connection: its select list's fields.</summary>
    public class DatabaseSqlSourceModel : DatabaseSourceModel
    {
    }

    /// <summary>Writes the rows that come in to the included fields of a table of a database connection.</summary>
    public class DatabaseSinkModel : DatabaseStageModel, IStageCompatibility
    {
        /// <summary>The stage in its dataflow, set by the host.</summary>
        public ClientInterfaces.IDataflowNode DataflowNode { get; set; }

        /// <summary>The fields that come into the input port, the columns of a table made for them.</summary>
        public IList InputFields
        {
            get
            {
                if (DataflowNode == null || DataflowNode.InputPorts == null || DataflowNode.InputPorts.Length == 0)
                {
                    return new ArrayList();
                }
                return DataflowNode.GetInputFields(DataflowNode.InputPorts[0].ID) ?? new ArrayList();
            }
        }

        /// <summary>The input takes whatever fields come to it.</summary>
        public override IList GetInputMetadata(int portIndex)
        {
            return null;
        }

        /// <summary>The sink has no output port.</summary>
        public override IList GetOutputMetadata(int portIndex)
        {
            return new ArrayList();
        }
    }

    /// <summary>The field types that a database stage's fields may take.</summary>
    internal static class DatabaseFieldTypes
    {
        public static StringCollection All
        {
            get
            {
                var types = new StringCollection();
                types.AddRange(new[] { "string", "integer", "long", "double", "float", "boolean", "date", "datetime", "time", "decimal" });
                return types;
            }
        }
    }

    /// <summary>
    /// The database settings control of a table stage: "…" opens the database browser on the
    /// connection's schema, the chosen table's fields come into the field grid, Run previews the
    /// first rows of the included fields (all of them while none is included).
    /// </summary>
    public class DatabaseStageControl : DatabaseSettingsControl
    {
        public DatabaseStageControl(DatabaseSettingsMetaData metaData, DataSourceAccess access)
        {
            MetaData = metaData;
            Access = access;
            SetSinkSourceControl(access == DataSourceAccess.Write);
            SetWhereClauseVisible(access != DataSourceAccess.Write);
        }

        public DatabaseSettingsMetaData MetaData { get; private set; }

        public DataSourceAccess Access { get; private set; }

        /// <summary>The fields that come into a sink: the columns of a table it creates.</summary>
        public Func<IList> InputFields { get; set; }

        /// <summary>
        /// Asks the new table's name and makes it in the connection's schema, a column per field
        /// that comes in; its fields then come into the field grid. The server's refusal is shown
        /// as an error, and no table is made.
        /// </summary>
        protected override Browser.DataBaseBrowserResult OpenCreateTableDialog()
        {
            var name = new TextBox { Width = 280 };
            using (ICommonEditorDialog dialog = Context.GetInterface<IDialog>().CreateEditorDialog(name, "New table name", EditorButtons.OKCancel, EditorButton.OK, EditorButton.Cancel))
            {
                if (dialog.ShowDialog() != EditorResult.OK || name.Text.Trim().Length == 0 || string.IsNullOrEmpty(SelectedConnectionName))
                {
                    return null;
                }
            }
            string entity = "/" + SchemaOf(SelectedItem) + "/TABLE/" + name.Text.Trim();
            Field[] fields = (InputFields == null ? new ArrayList() : InputFields()).OfType<IField>()
                .Select(f => (Field)new JdbcField { Name = f.Name, JdbcName = f.Name, Type = f.FieldType is SimpleFieldType ? ((SimpleFieldType)f.FieldType).Name : "string", Supported = true }).ToArray();
            try
            {
                Context.GetInterface<IDataSourceService>().createDataSourceEntity(new JdbcDataSourceWriterConfiguration { DataSourceConnectionName = SelectedConnectionName, DatabaseEntity = entity, Fields = fields });
            }
            catch (Exception ex)
            {
                Elvizo.IXNEDEX.CM.MessageBox.ShowError(ex.Message);
                return null;
            }
            MetaData.SelectedConnectionName = SelectedConnectionName;
            MetaData.SelectedItem = entity;
            MetaData.SelectedItemType = (int)DataSourceItemType.Table;
            SelectedItemType = (int)DataSourceItemType.Table;
            MetaData.LoadDatabase();
            return new Browser.DataBaseBrowserResult { path = entity, type = (int)DataSourceItemType.Table };
        }

        protected override Browser.DataBaseBrowserResult OpenDatabaseBrowser()
        {
            Browser.DataBaseBrowserResult result = Browser.Browser.OpenDatabaseBrowser("/" + SchemaOf(SelectedItem) + "/TABLE", SelectedConnectionName, Access, Context);
            if (result != null)
            {
                MetaData.SelectedConnectionName = SelectedConnectionName;
                MetaData.SelectedItem = result.path;
                MetaData.SelectedItemType = result.type;
                SelectedItemType = result.type;
                MetaData.LoadDatabase();
            }
            return result;
        }

        /// <summary>The schema of a table's path ("/schema/TABLE/name"), or else the first schema of the connection.</summary>
        private string SchemaOf(string item)
        {
            string[] parts = (item ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length > 1)
            {
                return parts[0];
            }
            IDataSourceService service = Context == null ? null : Context.GetInterface<IDataSourceService>();
            List<DataSourceItem> schemas = service == null || string.IsNullOrEmpty(SelectedConnectionName) ? null : service.FindDataSourceItems(SelectedConnectionName, string.Empty, string.Empty, DataSourceAccess.Read);
            return schemas == null || schemas.Count == 0 ? string.Empty : schemas[0].Name.Trim('/');
        }

        protected override void OnConnectionComboValueChanged(string connectName)
        {
            SelectedConnectionName = connectName;
            MetaData.SelectedConnectionName = connectName;
        }

        protected override void UpdateModelForPreview(bool fieldsAreAlreadyDefined)
        {
            MetaData.SelectedConnectionName = SelectedConnectionName;
            MetaData.SelectedItem = SelectedItem;
            MetaData.WhereClause = WhereClause;
            if (!fieldsAreAlreadyDefined)
            {
                MetaData.LoadDatabase();
            }
        }

        protected override void RefreshViewer()
        {
            JdbcDataSourceReaderConfiguration config = MetaData.SaveData();
            ViewerData = new JdbcDataSourceReaderConfiguration
            {
                DataSourceConnectionName = config.DataSourceConnectionName,
                DatabaseEntity = config.DatabaseEntity,
                DatabaseEntityType = config.DatabaseEntityType,
                WhereClause = config.WhereClause,
                SQLStatement = config.SQLStatement,
                Fields = config.Fields.Length > 0 ? config.Fields : AllFields(MetaData.FieldTable)
            };
        }

        /// <summary>Every field of the field grid, included or not.</summary>
        internal static Field[] AllFields(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(r => (Field)new JdbcField
            {
                Name = r[FieldsColumn.STAGE_FIELDS] as string,
                JdbcName = r[FieldsColumn.DATABASE_FIELDS] as string,
                Type = r[FieldsColumn.TYPE] as string,
                Supported = true
            }).ToArray();
        }
    }

    /// <summary>
    /// The view of a database stage: its settings control, made on first use, on the stage's
    /// connection and fields; read-only with the view, validated and disposed with it.
    /// </summary>
    public abstract class DatabaseSettingsView<TControl, TMetaData> : BaseView, IValidate
        where TControl : DatabaseSettingsControl
        where TMetaData : DatabaseSettingsMetaData, new()
    {
        private TControl control;

        public override Control Control
        {
            get { return EditControl; }
        }

        protected DatabaseStageModel StageModel
        {
            get { return (DatabaseStageModel)Model; }
        }

        protected TMetaData MetaData { get; private set; }

        /// <summary>The stage's own control on the metadata, before it is given the context.</summary>
        protected abstract TControl CreateControl(TMetaData metaData);

        protected TControl EditControl
        {
            get
            {
                if (control == null)
                {
                    MetaData = new TMetaData { Context = Context, SupportedTypes = DatabaseFieldTypes.All };
                    control = CreateControl(MetaData);
                    control.Size = new Size(640, 480);
                    control.MinimumSize = new Size(640, 480);
                    control.Initialize(Context);
                    control.SupportedTypes = DatabaseFieldTypes.All;
                    control.ContentChanged += OnContentChanged;
                }
                return control;
            }
        }

        protected override void OnLoadFromModel()
        {
            TControl edit = EditControl;
            JdbcDataSourceReaderConfiguration config = StageModel.Configuration;
            edit.ConnectionComboDataSource = MetaData.GetConnectionNames;
            MetaData.LoadData(config);
            edit.FieldTable = MetaData.FieldTable;
            edit.SelectedConnectionName = config.DataSourceConnectionName;
            if (config.DataSourceConnectionName != null)
            {
                edit.ConnectionComboValue = config.DataSourceConnectionName;
            }
        }

        protected override void OnReadOnlyChanged(object sender, EventArgs e)
        {
            IViewState viewState = sender as IViewState;
            if (viewState != null && control != null)
            {
                control.ReadOnly = viewState.IsReadOnly;
            }
        }

        public IValidationResult Validate()
        {
            return EditControl.Validate();
        }

        protected override void OnDispose()
        {
            if (control != null)
            {
                control.Dispose();
                control = null;
            }
        }
    }

    /// <summary>The view of a table stage: the database settings control on the stage's configuration.</summary>
    public abstract class DatabaseStageView : DatabaseSettingsView<DatabaseStageControl, DatabaseSettingsMetaData>
    {
        protected abstract bool IsSink { get; }

        protected override DatabaseStageControl CreateControl(DatabaseSettingsMetaData metaData)
        {
            return new DatabaseStageControl(metaData, IsSink ? DataSourceAccess.Write : DataSourceAccess.Read)
            {
                InputFields = () => (Model as DatabaseSinkModel)?.InputFields ?? new ArrayList()
            };
        }

        protected override void OnLoadFromModel()
        {
            base.OnLoadFromModel();
            DatabaseStageControl edit = EditControl;
            JdbcDataSourceReaderConfiguration config = StageModel.Configuration;
            edit.SelectedItem = config.DatabaseEntity;
            edit.SelectedItemType = config.DatabaseEntityType;
            edit.WhereClause = config.WhereClause;
            edit.OutputMode = StageModel.OutputMode;
            edit.TruncateTable = StageModel.TruncateTable;
            edit.DropTable = StageModel.DropTable;
            edit.BatchCommitThreshold = StageModel.BatchCommitThreshold;
            edit.CommitBatchCount = StageModel.CommitBatchCount;
        }

        protected override void OnStoreToModel()
        {
            DatabaseStageControl edit = EditControl;
            MetaData.SelectedConnectionName = edit.SelectedConnectionName;
            MetaData.SelectedItem = edit.SelectedItem;
            MetaData.SelectedItemType = edit.SelectedItemType;
            MetaData.WhereClause = edit.WhereClause;
            StageModel.Configuration = MetaData.SaveData();
            StageModel.OutputMode = edit.OutputMode;
            StageModel.TruncateTable = edit.TruncateTable;
            StageModel.DropTable = edit.DropTable;
            StageModel.BatchCommitThreshold = edit.BatchCommitThreshold;
            StageModel.CommitBatchCount = edit.CommitBatchCount;
        }
    }

    public class DatabaseSourceView : DatabaseStageView
    {
        protected override bool IsSink
        {
            get { return false; }
        }
    }

    public class DatabaseSinkView : DatabaseStageView
    {
        protected override bool IsSink
        {
            get { return true; }
        }
    }

    /// <summary>
    /// The SQL settings control of the SQL source: the statement is parsed by the visual query
    /// builder on the connection's metadata (without its dialog unless the server licenses it),
    /// and its select list's columns become the stage's fields; Run previews them.
    /// </summary>
    public class DatabaseSqlControl : VQBSettingsControl
    {
        public DatabaseSqlControl(VQBSettingsMetaData metaData, bool licensed)
        {
            MetaData = metaData;
            Licensed = licensed;
            SetLicense(licensed);
            SetSinkSourceControl(false);
        }

        public VQBSettingsMetaData MetaData { get; private set; }

        public bool Licensed { get; private set; }

        /// <summary>The parts of the statement as last parsed; null before.</summary>
        public VisualQueryBuilderResult LastResult { get; private set; }

        protected override VisualQueryBuilderResult OpenVisualQueryBuilder(string connectionName)
        {
            if (string.IsNullOrEmpty(connectionName))
            {
                return null;
            }
            // The builder's connection information: default database, connection, (unused), identifier quotes.
            var builder = new Elvizo.IXNEDEX.VisualQueryBuilder.VisualQueryBuilder(string.Join("/", string.Empty, connectionName, string.Empty, "\"\""), Context, SQLStatement, Licensed);
            VisualQueryBuilderResult result = builder.Open();
            if (result != null && !result.Cancel)
            {
                LastResult = result;
                if (Licensed)
                {
                    SQLStatement = result.SQLQuery;
                }
                FillFields(result);
            }
            return result;
        }

        protected override void OnConnectionComboValueChanged(string connectName)
        {
            SelectedConnectionName = connectName;
            MetaData.SelectedConnectionName = connectName;
        }

        /// <summary>Parses the statement on the connection's metadata; its select list becomes the fields.</summary>
        public VisualQueryBuilderResult Parse()
        {
            return OpenVisualQueryBuilder(SelectedConnectionName);
        }

        protected override void UpdateModel()
        {
            OpenVisualQueryBuilder(SelectedConnectionName);
        }

        protected override void UpdateModelForPreview(bool fieldsAreAlreadyDefined)
        {
            OpenVisualQueryBuilder(SelectedConnectionName);
        }

        protected override void RefreshViewer()
        {
            ViewerData = new JdbcDataSourceReaderConfiguration
            {
                DataSourceConnectionName = SelectedConnectionName,
                SQLStatement = SQLStatement,
                DatabaseEntityType = -1,
                Fields = DatabaseStageControl.AllFields(FieldTable)
            };
        }

        /// <summary>The select list's columns as the included fields, by alias or column name, with their tables.</summary>
        private void FillFields(VisualQueryBuilderResult result)
        {
            DataTable table = FieldTable;
            table.Rows.Clear();
            foreach (VisualQueryBuilderControl.SelectListStatistics column in result.SelectListMetadata ?? new VisualQueryBuilderControl.SelectListStatistics[0])
            {
                DataRow row = table.NewRow();
                string name = string.IsNullOrEmpty(column.strSelectExpressionAlias) ? column.strSelectColumnName : column.strSelectExpressionAlias;
                row[FieldsColumn.INCLUDE] = true;
                row[FieldsColumn.STAGE_FIELDS] = name;
                row[FieldsColumn.DATABASE_FIELDS] = string.IsNullOrEmpty(column.strSelectColumnName) ? column.strSelectExpression : column.strSelectColumnName;
                row[FieldsColumn.TYPE] = string.IsNullOrEmpty(column.strFieldType) ? "string" : column.strFieldType;
                row[FieldsColumn.PRIMARY_KEY] = false;
                row[FieldsColumn.SUPPORTED] = true;
                row[FieldsColumn.WIDTH] = 0;
                if (table.Columns.Contains(VQBFieldsColumn.DATABASE_TABLES))
                {
                    row[VQBFieldsColumn.DATABASE_TABLES] = column.strTable;
                }
                table.Rows.Add(row);
            }
        }
    }

    /// <summary>The view of the SQL source: the SQL settings control, licensed as the server says.</summary>
    public class DatabaseSqlSourceView : DatabaseSettingsView<DatabaseSqlControl, VQBSettingsMetaData>
    {
        protected override DatabaseSqlControl CreateControl(VQBSettingsMetaData metaData)
        {
            return new DatabaseSqlControl(metaData, ServiceFacade.Instance.ServerService.IsFeatureLicensed("VisualQueryBuilder"));
        }

        protected override void OnLoadFromModel()
        {
            base.OnLoadFromModel();
            EditControl.SQLStatement = StageModel.Configuration.SQLStatement ?? string.Empty;
        }

        protected override void OnStoreToModel()
        {
            DatabaseSqlControl edit = EditControl;
            if (edit.LastResult == null || edit.LastResult.SQLQuery != edit.SQLStatement)
            {
                edit.Parse();
            }
            MetaData.SelectedConnectionName = edit.SelectedConnectionName;
            MetaData.SQLStatement = edit.SQLStatement;
            StageModel.Configuration = MetaData.SaveData();
        }
    }

    /// <summary>The database image with the stage's label.</summary>
    public class DatabaseStageLocalizer : BaseLocalizer
    {
        private readonly string label;
        private readonly string tooltip;

        protected DatabaseStageLocalizer(string label, string tooltip)
        {
            this.label = label;
            this.tooltip = tooltip;
        }

        public override Image Image
        {
            get { return ImageManager.GetImage("data_connection.png"); }
        }

        public override string Label
        {
            get { return label; }
        }

        public override string Tooltip
        {
            get { return tooltip; }
        }
    }

    public class DatabaseSourceLocalizer : DatabaseStageLocalizer
    {
        public DatabaseSourceLocalizer() : base("Database Source", "Reads the rows of a table of a database connection")
        {
        }
    }

    public class DatabaseSqlSourceLocalizer : DatabaseStageLocalizer
    {
        public DatabaseSqlSourceLocalizer() : base("Database SQL Source", "Reads the rows of a SELECT statement on a database connection")
        {
        }
    }

    public class DatabaseSinkLocalizer : DatabaseStageLocalizer
    {
        public DatabaseSinkLocalizer() : base("Database Sink", "Writes the rows to a table of a database connection")
        {
        }
    }
}
