/*
 * Exercises the database, SQL-source and delimited-file stages from their settings controls to
 * full runs. The constructor signs in, rebuilds a three-row table in the local PostgreSQL through
 * Npgsql, and makes sure a server connection to it exists; Dispose removes that connection, both
 * tables and every file a test registered. Stages come from the DataflowConverter in the Spring
 * context, their views are loaded, and their controls are driven directly, with reflection
 * reaching private members and timers answering modal dialogs. Design places configured stages on
 * a canvas and links them in order; Run runs that flow and fetches its job for status, counts and
 * output.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Elvizo.ESDCommonUI;
using Elvizo.ESDCommonUI.TypeConversion;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Controls.Database;
using Elvizo.IXNEDEX.Dataflows.Conversion;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Dataflows.Stages.Models;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Factory;
using Elvizo.IXNEDEX.Flows.FlowAccess;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.VisualQueryBuilder;
using Npgsql;
using Spring.Context;
using Xunit;
using DataSourceConnection = Elvizo.IXNEDEX.SAL.DataTypes.DataSourceConnection;
using DefinitionProperty = Elvizo.IXNEDEX.SAL.DataTypes.DefinitionProperty;
using DataRow = System.Data.DataRow;
using Field = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base.Field;

namespace Elvizo.IXNEDEX.Tests
{
    /// <summary>
    /// The database, SQL and delimited file stages of the server's archive (made by the program's
    /// converter, as a dropped stage is), the controls and dialogs they use, on a table made in the
    /// local PostgreSQL; type conversion options and field paths; runs of flows of these stages.
    /// </summary>
    public class DatabaseStageTests : IDisposable
    {
        /// <summary>
        /// Name of the server connection the constructor makes and Dispose deletes.
        /// </summary>
        private const string Connection = "TestStageDb";
        /// <summary>
        /// Source table, dropped and refilled for every test.
        /// </summary>
        private const string Table = "test_stage_customers";
        /// <summary>
        /// Target table made by the Create table button and by the run test; Dispose drops it
        /// whether or not a test made it.
        /// </summary>
        private const string CreatedTable = "test_stage_created";
        /// <summary>
        /// Npgsql connection string used only by Sql, which reaches the database directly rather
        /// than through the server.
        /// </summary>
        private const string Database = "Host=localhost;Port=5432;Username=ixnedex;Password=ixnedex;Database=ixnedex";

        /// <summary>
        /// The Spring context from the configuration file; it supplies the converter, the dataflow
        /// editor, the event mediator and the dialog factory.
        /// </summary>
        private readonly IApplicationContext context = (IApplicationContext)ConfigurationManager.GetSection("spring/context");
        private readonly DataflowConverter converter;
        /// <summary>
        /// Paths written during a test (job records, data and output files), deleted in Dispose.
        /// </summary>
        private readonly List<string> files = new List<string>();

        public DatabaseStageTests()
        {
            ServiceFacade.Instance.SignIn("localhost", "8080", "admin", "ixnedex", false);
            converter = (DataflowConverter)context.GetObject("DataflowConverter");
            // Dropping first clears a table left by an interrupted run, so every test starts from
            // the same three rows with ids 1 to 3.
            Sql("DROP TABLE IF EXISTS public." + Table);
            Sql("CREATE TABLE public." + Table + " (id integer PRIMARY KEY, name text, city text)");
            Sql("INSERT INTO public." + Table + " VALUES (1, 'Ann Lee', 'Springfield'), (2, 'Bo Chan', 'Riverton'), (3, 'Cy Dee', 'Lakeside')");
            // The connection is created only when missing; Dispose always deletes it, so each test
            // normally makes it afresh.
            if (ServiceFacade.Instance.DataSourceService.GetConnectionByName(Connection) == null)
            {
                var connection = new DataSourceConnection { Name = Connection, Options = new DefinitionPropertyCollection() };
                connection.DataSourceDriver = ServiceFacade.Instance.DataSourceService.GetDataSourceDrivers().Single(d => d.Name == "PostgreSQL");
                foreach (string[] option in new[] { new[] { "username", "ixnedex" }, new[] { "password", "ixnedex" }, new[] { "host", "localhost" }, new[] { "port", "5432" }, new[] { "database", "ixnedex" } })
                {
                    connection.Options.Add(new DefinitionProperty { name = option[0], value = option[1] });
                }
                ServiceFacade.Instance.DataSourceService.CreateConnection(connection);
            }
        }

        public void Dispose()
        {
            ServiceFacade.Instance.DataSourceService.DeleteConnection(Connection);
            Sql("DROP TABLE IF EXISTS public." + Table);
            Sql("DROP TABLE IF EXISTS public." + CreatedTable);
            // File.Delete ignores a path that does not exist, so a registered file that was never
            // written does no harm.
            files.ForEach(File.Delete);
        }

        /// <summary>Runs the statement; gives the first column of the rows it gives.</summary>
        private static List<string> Sql(string sql)
        {
            // A new connection per statement, opened and disposed here, so calls share no state.
            using (var database = new NpgsqlConnection(Database))
            {
                database.Open();
                // Statements that return no rows go through the same reader and give an empty
                // list.
                using (var command = new NpgsqlCommand(sql, database))
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    var values = new List<string>();
                    while (reader.Read())
                    {
                        // Each row's first column as text, whatever its database type.
                        values.Add(Convert.ToString(reader.GetValue(0)));
                    }
                    return values;
                }
            }
        }

        /// <summary>A dataflow of the stages (name, then settings), each linked to the next, as the canvas makes it.</summary>
        private DataflowEditingContext Design(params string[] stages)
        {
            // Each call makes a fresh editing context with full access; FlowID names the flow when
            // it is run.
            DataflowEditingContext editing = ((DataflowEditor)context.GetObject("DataflowEditor")).CreateContext(null, new FullAccess());
            editing.FlowID = "TestStageRun";
            CanvasNode previous = null;
            // The arguments alternate name and settings, so i steps by two and i + 1 holds the
            // settings; the count has to be even.
            for (int i = 0; i < stages.Length; i += 2)
            {
                // Nodes sit along x at 10 + 80 * i, so the first three stages go to 10, 170 and
                // 330.
                CanvasNode node = editing.Add(FlowCommandTests.Configured(converter.CreateStage(stages[i]), stages[i + 1]), new PointF(10 + 80 * i, 20));
                if (previous != null)
                {
                    // Links each node to the one placed before it, so data flows in argument
                    // order.
                    FlowCommandTests.Link((IEventMediator)context.GetObject("EventMediator"), editing, previous, node);
                }
                previous = node;
            }
            return editing;
        }

        /// <summary>Runs, as File › Run does, a dataflow of the stages (name, then settings), each linked to the next; gives its job.</summary>
        private Job Run(params string[] stages)
        {
            // The execution id names both the job and its record file.
            string id = Design(stages).Run().ExecutionID;
            // Registers the job's record under server-data/jobs for deletion; the path is built
            // here, not checked.
            files.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server-data", "jobs", id + ".xml"));
            return ServiceFacade.Instance.JobService.GetJob(id);
        }

        /// <summary>A stage of the archive as the program makes a dropped one, its view loaded; gives its settings control.</summary>
        private T Settings<T>(string stageName, out Stage stage) where T : Control
        {
            stage = converter.CreateStage(stageName);
            // The view is initialised with the stage's model before its control is read.
            stage.View.Initialize(stage.Model);
            Control control = stage.View.Control;
            // The control itself when it is a T, else the first T anywhere in its tree, depth
            // first; First throws when there is none.
            return control as T ?? Descendants(control).OfType<T>().First();
        }

        private static object Call(object target, string method, params object[] arguments)
        {
            // Finds an instance method by name, public or not; the name has to match exactly one
            // method.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, arguments);
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            // Pre-order: each child, then that child's descendants.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        private static DataGridView PreviewGrid(Control control)
        {
            // The single FilePreview in the tree and the single grid inside it; Single throws if
            // either is absent or repeated.
            return Descendants(control).OfType<FilePreview>().Single().Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c))).OfType<DataGridView>().Single();
        }

        [Fact]
        public void TheDatabaseSourceBrowsesTheSchemasTablesTakesTheTablesTypedFieldsAndPreviewsItsRows()
        {
            Stage stage;
            DatabaseSettingsControl control = Settings<DatabaseSettingsControl>("DatabaseSource", out stage);
            // The combo lists the connection the constructor made.
            Assert.Contains(Connection, (List<string>)control.ConnectionComboDataSource);
            control.ConnectionComboValue = Connection;

            // Lists the tables of the public schema as the file browser does, reading through the
            // chosen connection.
            var browsed = new Browser.BrowserDatabaseData { ConnectionName = Connection, Context = control.Context, Access = DataSourceAccess.Read, Path = "//public/TABLE" };
            Controls.FileBrowser.BrowserDataItem item = browsed.GetDataItems().Single(i => i.Name.Value == Table);
            Assert.False(item.IsDirectory);
            // MetaData is not public, so it is read by reflection; its SelectedItem and
            // LoadDatabase fill the field table before the control is pointed at the same item.
            var metaData = (DatabaseSettingsMetaData)control.GetType().GetProperty("MetaData").GetValue(control);
            metaData.SelectedItem = item.CreatedBy.Value;
            metaData.LoadDatabase();
            control.SelectedItem = item.CreatedBy.Value;

            // Columns come back with the stage's types: integer stays integer and both text
            // columns become string.
            Assert.Equal(new[] { "id:integer", "name:string", "city:string" }, control.FieldTable.Rows.Cast<DataRow>().Select(r => r[DatabaseSettingsControl.FieldsColumn.DATABASE_FIELDS] + ":" + r[DatabaseSettingsControl.FieldsColumn.TYPE]));
            // A table with fields but none included fails with that single message.
            Assert.Equal(new[] { "No field is included." }, control.Validate().Messages);
            foreach (DataRow row in control.FieldTable.Rows)
            {
                row[DatabaseSettingsControl.FieldsColumn.INCLUDE] = true;
            }
            Assert.True(control.Validate().Valid);

            // RefreshViewer is private; the grid's second column holds the name values.
            Call(control, "RefreshViewer");
            Assert.Equal(new[] { "Ann Lee", "Bo Chan", "Cy Dee" }, PreviewGrid(control).Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[1].Value)));

            // SaveChanges puts the settings into the model, after which its output port offers the
            // three included fields.
            stage.View.SaveChanges();
            Assert.Equal(new[] { "id", "name", "city" }, stage.GetOutputFields(stage.OutputPorts[0].ID).Cast<IField>().Select(f => f.Name));

            // A name with no table behind it loads no fields and empties the field table.
            metaData.SelectedItem = item.CreatedBy.Value + "_gone";
            metaData.LoadDatabase();
            Assert.Empty(control.FieldTable.Rows);
        }

        [Fact]
        public void TheSettingsRefuseAMissingConnectionTableOrFieldAndTheSinksConflictingRules()
        {
            Stage stage;
            DatabaseSettingsControl control = Settings<DatabaseSettingsControl>("DatabaseSink", out stage);

            // An untouched sink reports all three missing parts, in this order.
            Assert.Equal(new[] { "No connection is selected.", "No table is selected.", "No field is included." }, control.Validate().Messages);

            // Mode 1 with both Truncate and Drop table set makes all three pairs conflict, and
            // each pair gets its own message.
            control.OutputMode = 1;
            control.TruncateTable = true;
            control.DropTable = true;
            IList<string> messages = control.Validate().Messages;
            Assert.Contains("Update can't be used with Truncate.", messages);
            Assert.Contains("Truncate can't be used with Drop table.", messages);
            Assert.Contains("Update can't be used with Drop table.", messages);
        }

        [Fact]
        public void TheSinksCreateTableMakesATableOfTheFieldsThatComeInAndSelectsIt()
        {
            Stage stage;
            DatabaseSettingsControl control = Settings<DatabaseSettingsControl>("DatabaseSink", out stage);
            control.ConnectionComboValue = Connection;
            // InputFields is a function the control calls for the incoming fields; set by
            // reflection, it gives two fields as if from the stage before.
            control.GetType().GetProperty("InputFields").SetValue(control, (Func<System.Collections.IList>)(() => new System.Collections.ArrayList { new Field("code", new SimpleFieldType("integer")), new Field("label", new SimpleFieldType("string")) }));

            CreateTable(control);

            // The new table is selected by its schema path, and its columns carry the incoming
            // fields' names and types.
            Assert.Equal("/public/TABLE/" + CreatedTable, control.SelectedItem);
            Assert.Equal(new[] { "code:integer", "label:string" }, control.FieldTable.Rows.Cast<DataRow>().Select(r => r[DatabaseSettingsControl.FieldsColumn.DATABASE_FIELDS] + ":" + r[DatabaseSettingsControl.FieldsColumn.TYPE]));
        }

        [Fact]
        public void CreateTableWithNoFieldComingInShowsTheRefusalAndMakesNoTable()
        {
            Stage stage;
            DatabaseSettingsControl control = Settings<DatabaseSettingsControl>("DatabaseSink", out stage);
            control.ConnectionComboValue = Connection;

            // The messages shown while the button runs are gathered by FlowCommandTests.Answering.
            List<string> shown = FlowCommandTests.Answering(() => CreateTable(control));

            Assert.Equal(new[] { "A table needs at least one field." }, shown);
            // Asks the catalogue directly; no table of that name may exist.
            Assert.Empty(Sql("SELECT 1 FROM pg_tables WHERE tablename = '" + CreatedTable + "'"));
            Assert.True(string.IsNullOrEmpty(control.SelectedItem));
        }

        /// <summary>The Create table button, the new table's name given in its dialog.</summary>
        private static void CreateTable(DatabaseSettingsControl control)
        {
            // Answers the name dialog while the click runs: once a CommonEditorDialog is open, the
            // timer stops itself so it answers only once, types the table name into the first text
            // box and presses OK.
            var answer = new Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.OfType<CommonEditorDialog>().FirstOrDefault();
                // Ticks before the dialog opens do nothing.
                if (dialog == null) return;
                answer.Stop();
                Descendants(dialog).OfType<TextBox>().First().Text = CreatedTable;
                Descendants(dialog).OfType<Button>().First(b => b.Text == "OK").PerformClick();
            };
            answer.Start();
            // The handler is private, so it is invoked by reflection with the control as sender.
            typeof(DatabaseSettingsControl).GetMethod("CreateTable_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { control, EventArgs.Empty });
        }

        [Fact]
        public void TheSqlSourceParsesItsStatementIntoItsPartsAndFieldsWithoutTheLicensedBuilder()
        {
            Stage stage;
            VQBSettingsControl control = Settings<VQBSettingsControl>("DatabaseSqlSource", out stage);
            control.ConnectionComboValue = Connection;
            control.SQLStatement = "SELECT id, name FROM " + Table + " WHERE id > 1";

            // Parse is private and returns the statement split into its clauses.
            var result = (VisualQueryBuilderResult)Call(control, "Parse");

            // The builder feature is not licensed here, so the parts above were found without it.
            Assert.False(ServiceFacade.Instance.ServerService.IsFeatureLicensed("VisualQueryBuilder"));
            // Each clause comes back as the text between its keywords, for example id > 1 for the
            // WHERE clause.
            Assert.Equal("id, name", result.SelectList);
            Assert.Equal(Table, result.FromClause);
            Assert.Equal("id > 1", result.WhereClause);
            // The stage's fields are taken from the select list, in its order.
            Assert.Equal(new[] { "id", "name" }, control.FieldTable.Rows.Cast<DataRow>().Select(r => r[DatabaseSettingsControl.FieldsColumn.STAGE_FIELDS]));

            // A #{...} placeholder in the statement makes validation name it in a message.
            control.SQLStatement = "SELECT #{internal_fields} FROM " + Table;
            Assert.Contains(control.Validate().Messages, m => m.Contains("internal_fields"));
        }

        [Fact]
        public void TheFilePreviewSplitsADelimitedFileByItsSeparatorAndAFixedWidthFileByItsFields()
        {
            Stage stage;
            Control control = Settings<Control>("DelimitedFileSource", out stage);
            var preview = Descendants(control).OfType<FilePreview>().Single();

            // With this delimiter the header gives three columns and, the header row skipped, two
            // data rows remain.
            preview.DataSource = new CSVStreamDataSourceReaderConfiguration { Path = "input/customers.csv", DelimiterAsHex = "2c", TextQualifierAsHex = "22", SkipFirstRow = true, Fields = new EnterpriseServer.PlugInSDK.Interfaces.PreviewFile.Field[0] };
            Assert.Equal(new[] { "id", "name", "city" }, PreviewGrid(control).Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            Assert.Equal(2, PreviewGrid(control).Rows.Count);

            // With a different delimiter each line stays one column.
            preview.DataSource = new CSVStreamDataSourceReaderConfiguration { Path = "input/customers.csv", DelimiterAsHex = "3b", TextQualifierAsHex = "22", SkipFirstRow = true, Fields = new EnterpriseServer.PlugInSDK.Interfaces.PreviewFile.Field[0] };
            Assert.Single(PreviewGrid(control).Columns);

            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server-data", "files", "input", "test-fixed.txt");
            // Two records of seven characters with no line break: RecordLength splits them, and
            // each field is cut by its 1-based start and length.
            File.WriteAllText(data, "001AnnX002Bo Y");
            try
            {
                preview.DataSource = new FWStreamDataSourceReaderConfiguration
                {
                    Path = "input/test-fixed.txt",
                    RecordLength = 7,
                    Fields = new EnterpriseServer.PlugInSDK.Interfaces.PreviewFile.Field[] { new FWField { Name = "id", StartPosition = 1, Length = 3 }, new FWField { Name = "name", StartPosition = 4, Length = 3 }, new FWField { Name = "flag", StartPosition = 7, Length = 1 } }
                };
                // The second record 002Bo Y gives 002 at 1 to 3, Bo and a space at 4 to 6, and Y
                // at 7; trimming drops the padding.
                Assert.Equal(new[] { "002", "Bo", "Y" }, PreviewGrid(control).Rows[1].Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value).Trim()));
            }
            finally
            {
                // Deletes the file even when an assertion fails.
                File.Delete(data);
            }
        }

        [Fact]
        public void TypeConversionOptionsStartFromTheServersDefaultsRefuseAnInvalidValueAndAreKeptWithTheFlow()
        {
            var editor = (DataflowEditor)context.GetObject("DataflowEditor");
            DataflowEditingContext editing = editor.CreateContext(null, new FullAccess());
            editing.FlowID = "TestConversion";
            var control = new TypeConversionOptionsControl();
            control.Initialize();
            // A new flow's conversion metadata starts from the server's defaults, with 0 as the
            // default integer.
            control.LoadData(editing.Dataflow.Metadata.ConversionMetadata, true);
            Assert.Equal("0", editing.Dataflow.Metadata.ConversionMetadata.DefaultIntegerValue);
            ((RadioButton)control.Controls.Find("useDefaultValueRadioButton", true).Single()).Checked = true;
            Control integer = control.Controls.Find("integerUltraMaskedEdit", true).Single();

            // A ten-digit value is refused with the invalid-integer message; the values below
            // pass.
            integer.Text = "9999999999";
            Assert.Equal(new[] { TypeConversionMessage("InvalidIntegerValueMsg") }, control.ValidationResult.Messages);

            integer.Text = "-5";
            Assert.True(control.ValidationResult.Valid);
            integer.Text = "1234";
            Assert.True(control.ValidationResult.Valid);
            // SaveData gives the edited options, which are put on the flow before it becomes a
            // definition.
            editing.Dataflow.Metadata.ConversionMetadata = control.SaveData();
            DataflowDefinition definition = (DataflowDefinition)editing.ToFlowDefinition();
            // An XML round trip of the definition, as saving and reopening the flow would do; the
            // value must come through into the reopened context.
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(DataflowDefinition));
            var text = new StringWriter();
            serializer.Serialize(text, definition);
            var reopened = editor.CreateContext((DataflowDefinition)serializer.Deserialize(new StringReader(text.ToString())), new FullAccess());
            Assert.Equal("1234", reopened.Dataflow.Metadata.ConversionMetadata.DefaultIntegerValue);
        }

        private static string TypeConversionMessage(string key)
        {
            // The expected text is read from the resource class by reflection, so the assertion
            // follows its wording.
            return (string)typeof(TypeConversionOptionsControl).Assembly.GetType("Elvizo.ESDCommonUI.TypeConversion.TypeConversionResource")
                .GetProperty(key, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
        }

        [Fact]
        public void TheFieldPathControlGivesThePathOfANestedField()
        {
            IPlugInContext plugInContext = PlugInContextFactory.Create(null, new ViewStateImpl(false, true), (CommonEditorDialogFactory)context.GetObject("CommonEditorDialogFactory"), (IEventMediator)context.GetObject("EventMediator"));
            IFieldSchemaPathControl paths = plugInContext.GetInterface<IFieldFactory>().CreateFieldSchemaPathControl();
            paths.Initialize();
            // A schema field A holding a string field B, so B's path is A/B.
            paths.Add(new Field("A", new SchemaFieldType { Name = "AType", Fields = new IField[] { new Field("B", new SimpleFieldType("string")) } }));

            paths.SelectedFieldPath = "A/B";

            // The control must hold and give back the nested path as set.
            Assert.Equal("A/B", paths.SelectedFieldPath);
        }

        [Fact]
        public void ARunWritesTheSourcesRowsWhereItsWhereTextHoldsIntoTheSinksTableAndFailsWithTheDatabasesMessageOnceTheTableIsGone()
        {
            // The target already holds a row with code 2, so the run's row 2 meets an existing
            // key.
            Sql("CREATE TABLE public." + CreatedTable + " (code integer, label text)");
            Sql("INSERT INTO public." + CreatedTable + " VALUES (2, 'old')");
            // Maps id and name to code and label, filtering on id > 1 written escaped for XML,
            // which leaves ids 2 and 3.
            string source = "<database connection='" + Connection + "' entity='/public/TABLE/" + Table + "' where='id &gt; 1'><field name='code' jdbc-name='id' type='integer' /><field name='label' jdbc-name='name' type='string' /></database>";
            // Writes in output mode 2 with code as primary key, committing every two rows; the old
            // row 2 ends as the run's row, replaced rather than repeated.
            string sink = "<database connection='" + Connection + "' entity='/public/TABLE/" + CreatedTable + "' output-mode='2' commit-batch-count='2'><field name='code' jdbc-name='code' type='integer' primary-key='true' /><field name='label' jdbc-name='label' type='string' /></database>";

            Job job = Run("DatabaseSource", source, "DatabaseSink", sink);

            Assert.Equal("succeeded", job.Status);
            // Both rows read are written, none failing.
            Assert.Equal(new[] { 2, 2, 0 }, new[] { job.Processed, job.Succeeded, job.Failed });
            Assert.Equal(new[] { "2 Bo Chan", "3 Cy Dee" }, Sql("SELECT code || ' ' || label FROM public." + CreatedTable + " ORDER BY code"));

            // With the table dropped, the second run fails with PostgreSQL's does-not-exist text
            // for it.
            Sql("DROP TABLE public." + CreatedTable);
            job = Run("DatabaseSource", source, "DatabaseSink", sink);

            Assert.Equal("failed", job.Status);
            Assert.Contains("\"public.test_stage_created\" does not exist", job.Message);
        }

        [Fact]
        public void ARunPicksTheFieldOfEachRowOfADelimitedFileSplitAsItsPreviewSplitsIt()
        {
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server-data", "files", "input", "test-stage-run.txt");
            string output = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server-data", "files", "output", "test-stage-run.csv");
            files.AddRange(new[] { data, output });
            // Three data lines: a quoted name holding the delimiter, a row with an extra field,
            // and a name holding a comma.
            File.WriteAllText(data, "id;name;city\n1;\"Lee; Ann\";Springfield\n2;Bo;Riverton;extra\n3;Cy, Dee;Lakeside\n");

            Job job = Run("DelimitedFileSource", "<delimited-file file='input/test-stage-run.txt' delimiter=';' />", "PickFieldPath", "<pick-field-path path='name' />", "WriteRows", "<write-rows file='output/test-stage-run.csv' />");

            Assert.Equal("succeeded", job.Status);
            // The row with the extra field is the one failure: 3 processed, 2 succeeded, 1 failed.
            Assert.Equal(new[] { 3, 2, 1 }, new[] { job.Processed, job.Succeeded, job.Failed });
            // The output starts with the header; the quoted name keeps its delimiter as plain
            // text, and the value with a comma is quoted when written.
            Assert.Equal(new[] { "name", "Lee; Ann", "\"Cy, Dee\"" }, File.ReadAllLines(output));
        }

        [Fact]
        public void TheStageAfterPickFieldPathIsOfferedThePickedFieldAloneAndNoneBeforeAPathIsPicked()
        {
            // The sink gets empty settings; only its input fields are checked.
            DataflowEditingContext editing = Design("ReadSampleRows", "<read-sample-rows file='input/customers.csv' delimiter=',' />", "PickFieldPath", "<pick-field-path path='city' />", "DatabaseSink", "");
            Stage pick = editing.Dataflow.Structure.Nodes.OfType<Stage>().Single(s => s.Name == "PickFieldPath");
            Stage sink = editing.Dataflow.Structure.Nodes.OfType<Stage>().Single(s => s.Name == "DatabaseSink");

            // Only the picked city field reaches the sink, typed string.
            Assert.Equal(new[] { "city:string" }, sink.GetInputFields(sink.InputPorts[0].ID).Cast<IField>().Select(f => f.Name + ":" + ((SimpleFieldType)f.FieldType).Name));
            ((IStageSettingsModel)pick.Model).Settings = null;
            // With the pick's settings cleared, the sink is offered no fields at all.
            Assert.Empty(sink.GetInputFields(sink.InputPorts[0].ID));
        }
    }
}
