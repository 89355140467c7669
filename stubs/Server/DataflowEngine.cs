// Stand-in for the server's dataflow engine: runs a dataflow in-process, each stage of the sample archive by its type name, on the default file server's files and the databases of the server's connections.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Services;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.WebServiceProxies.JdbcDataSource;
using CSVStreamDataSourceReaderConfiguration = Elvizo.IXNEDEX.WebServiceProxies.FileServerRuntime.CSVStreamDataSourceReaderConfiguration;
using PreviewRecord = Elvizo.IXNEDEX.WebServiceProxies.FileServerRuntime.PreviewRecord;
using JdbcField = Elvizo.IXNEDEX.WebServiceProxies.JdbcDataSource.JdbcField;

namespace Elvizo.IXNEDEX.SAL.Services
{
    /// <summary>
    /// Runs the nodes of a dataflow once each, a node after the nodes its channels come from, an
    /// embedded flow's nodes inside its stage; counts the rows read, written and refused.
    /// </summary>
    internal partial class DataflowEngine
    {
        private readonly List<StageDescriptor> descriptors;

        public DataflowEngine(List<StageDescriptor> descriptors)
        {
            this.descriptors = descriptors;
        }

        /// <summary>Rows read by the sources.</summary>
        public int Read { get; private set; }

        /// <summary>Rows written by the sinks.</summary>
        public int Written { get; private set; }

        /// <summary>Rows a stage refused.</summary>
        public int Refused { get; private set; }

        /// <summary>The files the sinks wrote, by their path on the file server.</summary>
        public List<string> Files { get; } = new List<string>();

        /// <summary>The tables the database sinks wrote, as their connection and path.</summary>
        public List<string> Tables { get; } = new List<string>();

        /// <summary>When set, the rows that went through each channel are kept here, by the channel's ID.</summary>
        public Dictionary<string, Rows> Channels { get; set; }

        /// <summary>The copies that the client sent of the files on its machine that sources read, by the source's ID.</summary>
        public Dictionary<string, string> LocalFiles { get; set; }

        /// <summary>Runs the flow; throws when a stage can't do its work.</summary>
        public void Run(DataflowDefinition definition)
        {
            Run(definition, null, new Dictionary<string, Rows>());
        }

        /// <summary>
        /// Runs the flow as the job: the rows read, written and refused and the files and tables the
        /// sinks wrote ("delimited" and "table" resource bundles) go into the job, which ends as
        /// succeeded, or failed with the message of a stage (or its database) that couldn't do its work.
        /// </summary>
        public void RunAs(Job job, DataflowDefinition definition)
        {
            string failure = null;
            try
            {
                Run(definition);
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is IOException || ex is ArgumentException || ex is System.Xml.XmlException || ex is UnauthorizedAccessException || ex is System.Data.Common.DbException)
            {
                failure = ex.Message;
            }
            job.Processed = Read;
            job.Succeeded = Written;
            job.Failed = Refused;
            JobService.AddBundles(job, "delimited", Files);
            JobService.AddBundles(job, "table", Tables);
            ServiceFacade.Instance.JobService.Finish(job, failure);
        }

        /// <summary>
        /// Runs the nodes of a flow; inside an embedded flow's stage (the owner) the rows of its
        /// input ports leave by internal channels. Gives the rows that reach the owner's output ports.
        /// </summary>
        private Dictionary<string, Rows> Run(DataflowDefinition definition, string ownerId, Dictionary<string, Rows> ownerInputs)
        {
            List<DataflowNodeDefinition> pending = (definition.Nodes ?? new DataflowNodeDefinition[0])
                .Concat(definition.Reports ?? new ReportDefinition[0]).ToList();
            ChannelDefinition[] channels = definition.Channels ?? new ChannelDefinition[0];
            var outputs = new Dictionary<string, Rows>();
            var done = new HashSet<string>();
            if (ownerId != null)
            {
                done.Add(ownerId);
                foreach (KeyValuePair<string, Rows> input in ownerInputs)
                {
                    outputs[ownerId + "/" + input.Key] = input.Value;
                }
            }
            while (pending.Count > 0)
            {
                DataflowNodeDefinition node = pending.FirstOrDefault(n => channels.Where(c => c.ToNode == n.ID).All(c => done.Contains(c.FromNode)));
                if (node == null)
                {
                    throw new InvalidOperationException("The channels of the dataflow form a loop or come from a stage that isn't there.");
                }
                pending.Remove(node);
                var inputs = new Dictionary<string, Rows>();
                foreach (PortDefinition port in node.InputPorts ?? new PortDefinition[0])
                {
                    inputs[port.ID] = Gather(channels, outputs, node.ID, port.ID);
                }
                foreach (KeyValuePair<string, Rows> output in RunNode(node, inputs))
                {
                    outputs[node.ID + "/" + output.Key] = output.Value;
                }
                done.Add(node.ID);
            }
            var ownerOutputs = new Dictionary<string, Rows>();
            if (ownerId != null)
            {
                foreach (string port in channels.Where(c => c.ToNode == ownerId).Select(c => c.ToPort).Distinct())
                {
                    ownerOutputs[port] = Gather(channels, outputs, ownerId, port);
                }
            }
            return ownerOutputs;
        }

        /// <summary>The rows of the channels into a port, joined; null when none come.</summary>
        private Rows Gather(ChannelDefinition[] channels, Dictionary<string, Rows> outputs, string nodeId, string portId)
        {
            Rows gathered = null;
            foreach (ChannelDefinition channel in channels.Where(c => c.ToNode == nodeId && c.ToPort == portId))
            {
                Rows rows;
                if (!outputs.TryGetValue(channel.FromNode + "/" + channel.FromPort, out rows) || rows == null)
                {
                    continue;
                }
                if (Channels != null)
                {
                    Channels[channel.ID] = rows;
                }
                if (gathered == null)
                {
                    gathered = new Rows(rows.Fields);
                }
                int[] map = gathered.Fields.Select(f => Array.IndexOf(rows.Fields, f)).ToArray();
                for (int row = 0; row < rows.Values.Count; row++)
                {
                    gathered.Add(map.Select(i => i < 0 ? string.Empty : rows.Values[row][i]).ToArray(), rows.Origins[row]);
                }
            }
            return gathered;
        }

        /// <summary>The node's work: its rows, by output port.</summary>
        private Dictionary<string, Rows> RunNode(DataflowNodeDefinition node, Dictionary<string, Rows> inputs)
        {
            StageDefinition stage = node as StageDefinition;
            if (stage != null && stage.EmbeddedFlow != null)
            {
                return Run(stage.EmbeddedFlow, stage.ID, inputs);
            }
            ReportDefinition report = node as ReportDefinition;
            if (stage == null && report == null)
            {
                // The built-in input gives no rows when the flow runs on its own; the built-in output takes them.
                return (node.OutputPorts ?? new PortDefinition[0]).ToDictionary(p => p.ID, p => new Rows(new string[0]));
            }
            string name = stage != null ? stage.StageName : report.DescriptorName;
            StageDescriptor descriptor = descriptors.FirstOrDefault(d => d.name == name || d.typeName == name);
            XElement settings = XElement.Parse(stage != null ? stage.Settings : report.Settings);
            Rows input = inputs.Values.FirstOrDefault(r => r != null) ?? new Rows(new string[0]);
            Rows output;
            switch (descriptor != null ? descriptor.typeName : name)
            {
                case "ReadSampleRows":
                    output = ReadSampleRows(node, settings);
                    break;
                case "UppercaseField":
                    output = UppercaseField(node.Name, settings, input);
                    break;
                case "WriteRows":
                    output = WriteRows(node.Name, settings, input);
                    break;
                case "DatabaseSource":
                case "DatabaseSqlSource":
                    output = DatabaseSource(node, settings);
                    break;
                case "DatabaseSink":
                    output = DatabaseSink(node.Name, settings, input);
                    break;
                case "DelimitedFileSource":
                    output = DelimitedFileSource(node, settings);
                    break;
                case "PickFieldPath":
                    output = PickFieldPath(node.Name, settings, input);
                    break;
                case "RowCountReport":
                    output = null;
                    break;
                default:
                    throw new InvalidOperationException("The server has no engine for the stage '" + node.Name + "' (" + name + ").");
            }
            return (node.OutputPorts ?? new PortDefinition[0]).ToDictionary(p => p.ID, p => output);
        }

        /// <summary>
        /// The rows of &lt;read-sample-rows file delimiter local&gt;, from the default file server or,
        /// with local="true", from the copy the client sent of its file; each row comes from the
        /// stage at its place in the file. The header names the fields; a line with another count
        /// of values is refused.
        /// </summary>
        private Rows ReadSampleRows(DataflowNodeDefinition node, XElement settings)
        {
            string stageName = node.Name;
            string file = Required(stageName, settings, "file");
            string delimiter = (string)settings.Attribute("delimiter");
            if (string.IsNullOrEmpty(delimiter))
            {
                delimiter = ",";
            }
            string sent = null;
            if ((bool?)settings.Attribute("local") == true && (LocalFiles == null || !LocalFiles.TryGetValue(node.ID, out sent)))
            {
                throw new InvalidOperationException("The file '" + file + "' of the stage '" + stageName + "' is on the client's machine, and the client didn't send it.");
            }
            FileServerService service = FileServerServiceFactory.Instance.FileServerService;
            using (StreamReader reader = new StreamReader(sent != null ? File.OpenRead(sent) : service.OpenFile(DefaultServer(), file)))
            {
                string header = reader.ReadLine();
                if (header == null)
                {
                    throw new InvalidOperationException("The file '" + file + "' of the stage '" + stageName + "' has no header row.");
                }
                Rows rows = new Rows(Split(header, delimiter));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0)
                    {
                        continue;
                    }
                    Take(rows, Split(line, delimiter), node.ID);
                }
                return rows;
            }
        }

        /// <summary>The rows with the field of &lt;uppercase-field field&gt; in upper case; the field must come in.</summary>
        private static Rows UppercaseField(string stageName, XElement settings, Rows input)
        {
            int index = FieldIndex(stageName, input, Required(stageName, settings, "field"));
            Rows rows = new Rows(input.Fields);
            for (int row = 0; row < input.Values.Count; row++)
            {
                string[] copy = (string[])input.Values[row].Clone();
                copy[index] = copy[index]?.ToUpperInvariant();
                rows.Add(copy, input.Origins[row]);
            }
            return rows;
        }

        /// <summary>Writes the rows, comma-delimited with a header row, to the file of &lt;write-rows file&gt; on the default file server.</summary>
        private Rows WriteRows(string stageName, XElement settings, Rows input)
        {
            string file = Required(stageName, settings, "file");
            string path = FileServerService.LocalPath(DefaultServer(), file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            StringBuilder text = new StringBuilder();
            text.AppendLine(string.Join(",", input.Fields.Select(Quote)));
            foreach (string[] row in input.Values)
            {
                text.AppendLine(string.Join(",", row.Select(Quote)));
            }
            File.WriteAllText(path, text.ToString());
            Written += input.Values.Count;
            Files.Add(file);
            return null;
        }

        /// <summary>
        /// The rows of a database stage's table (&lt;database connection entity where&gt; with its
        /// included &lt;field&gt;s, where the Where text holds) or of its SELECT (sql), all of them,
        /// read as the preview reads them; the fields are named as the columns read, or as the
        /// settings' fields when no row comes.
        /// </summary>
        private Rows DatabaseSource(DataflowNodeDefinition node, XElement settings)
        {
            JdbcField[] fields = JdbcFields(settings);
            DataRow[] records = ServiceFacade.Instance.JdbcDataSourceService.ReadJdbcRecords(new JdbcDataSourceReaderConfiguration
            {
                dataSourceConnectionName = Required(node.Name, settings, "connection"),
                databaseEntity = (string)settings.Attribute("entity"),
                whereClause = (string)settings.Attribute("where"),
                sqlStatement = (string)settings.Attribute("sql"),
                fields = new DataSourceConfigurationFields { Items = fields },
                maxRows = int.MaxValue
            });
            Rows rows = new Rows(records.Length > 0 ? records[0].columnNames : fields.Select(f => f.name).ToArray());
            foreach (DataRow record in records)
            {
                Read++;
                rows.Add(record.values, new KeyValuePair<string, int>(node.ID, rows.Values.Count));
            }
            return rows;
        }

        /// <summary>
        /// Writes the rows into the table of a database sink's settings (&lt;database connection
        /// entity output-mode truncate drop batch-commit-threshold commit-batch-count&gt;), each
        /// included &lt;field&gt; from the field of its name that comes in; a row that an update
        /// finds no row for is refused.
        /// </summary>
        private Rows DatabaseSink(string stageName, XElement settings, Rows input)
        {
            JdbcField[] fields = JdbcFields(settings);
            int[] map = fields.Select(f => FieldIndex(stageName, input, f.name)).ToArray();
            var config = new JdbcDataSourceWriterConfiguration
            {
                dataSourceConnectionName = Required(stageName, settings, "connection"),
                databaseEntity = Required(stageName, settings, "entity"),
                fields = new DataSourceConfigurationFields { Items = fields },
                outputMode = (int)settings.Attribute("output-mode"),
                truncateTable = (bool)settings.Attribute("truncate"),
                dropTable = (bool)settings.Attribute("drop"),
                batchCommitThreshold = (int)settings.Attribute("batch-commit-threshold"),
                commitBatchCount = (int)settings.Attribute("commit-batch-count")
            };
            int before = Written;
            ServiceFacade.Instance.JdbcDataSourceService.WriteJdbcRecords(config, input.Values.Select(row => map.Select(i => row[i]).ToArray()), written => Written += written);
            Refused += input.Values.Count - (Written - before);
            Tables.Add(config.dataSourceConnectionName + config.databaseEntity);
            return null;
        }

        /// <summary>The included &lt;field name jdbc-name type width primary-key&gt;s of a database stage's settings.</summary>
        private static JdbcField[] JdbcFields(XElement settings)
        {
            return settings.Elements("field").Select(f => new JdbcField
            {
                name = (string)f.Attribute("name"),
                jdbcName = (string)f.Attribute("jdbc-name"),
                type = (string)f.Attribute("type"),
                width = (int?)f.Attribute("width") ?? 0,
                primaryKey = (bool?)f.Attribute("primary-key") ?? false
            }).ToArray();
        }

        /// <summary>
        /// The records of &lt;delimited-file file delimiter header&gt;'s file of the default file
        /// server, split as its preview splits them (a value in double quotes may hold the
        /// delimiter); the first record names the fields when header is set, else they are Field1,
        /// Field2, …; a record with another count of values is refused.
        /// </summary>
        private Rows DelimitedFileSource(DataflowNodeDefinition node, XElement settings)
        {
            string delimiter = (string)settings.Attribute("delimiter") ?? ",";
            PreviewRecord[] records = new FileServerRuntimeService().ParseRecords(new CSVStreamDataSourceReaderConfiguration
            {
                url = "esfile:///" + Required(node.Name, settings, "file"),
                delimiterAsHex = ((int)delimiter[0]).ToString("x2"),
                textQualifierAsHex = "22",
                maxRows = int.MaxValue
            }).records;
            bool header = (bool?)settings.Attribute("header") ?? true;
            int count = records.Length == 0 ? 0 : records[0].values.Length;
            Rows rows = new Rows(header && count > 0 ? records[0].values.Select(v => v.Trim()).ToArray() : Enumerable.Range(1, count).Select(i => "Field" + i).ToArray());
            foreach (PreviewRecord record in records.Skip(header ? 1 : 0))
            {
                Take(rows, record.values, node.ID);
            }
            return rows;
        }

        /// <summary>A record a source read: one of the rows when it has a value per field, else refused.</summary>
        private void Take(Rows rows, string[] values, string nodeId)
        {
            Read++;
            if (values.Length == rows.Fields.Length)
            {
                rows.Add(values, new KeyValuePair<string, int>(nodeId, rows.Values.Count));
            }
            else
            {
                Refused++;
            }
        }

        /// <summary>The value at the path of &lt;pick-field-path path&gt; of each row, the one field of the rows that leave; the path must come in.</summary>
        private static Rows PickFieldPath(string stageName, XElement settings, Rows input)
        {
            string path = Required(stageName, settings, "path");
            int index = FieldIndex(stageName, input, path);
            Rows rows = new Rows(new[] { path });
            for (int row = 0; row < input.Values.Count; row++)
            {
                rows.Add(new[] { input.Values[row][index] }, input.Origins[row]);
            }
            return rows;
        }

        /// <summary>The place of the field among the fields that come into the stage; throws when it doesn't come in.</summary>
        private static int FieldIndex(string stageName, Rows input, string field)
        {
            int index = Array.IndexOf(input.Fields, field);
            if (index < 0)
            {
                throw new InvalidOperationException("The field '" + field + "' doesn't come into the stage '" + stageName + "'.");
            }
            return index;
        }

        private static string DefaultServer()
        {
            FileServerConnection server = FileServerServiceFactory.Instance.FileServerService.GetDefaultFileServerConnection();
            if (server == null)
            {
                throw new InvalidOperationException("The server has no default file server.");
            }
            return server.Name;
        }

        private static string Required(string stageName, XElement settings, string attribute)
        {
            string value = (string)settings.Attribute(attribute);
            if (string.IsNullOrEmpty(value))
            {
                throw new InvalidOperationException("The settings of the stage '" + stageName + "' give no " + attribute + ".");
            }
            return value;
        }

        /// <summary>The values of a line, trimmed and unquoted, as the source plug-in reads its header.</summary>
        private static string[] Split(string line, string delimiter)
        {
            return line.Split(new[] { delimiter }, StringSplitOptions.None).Select(v => v.Trim().Trim('"')).ToArray();
        }

        private static string Quote(string value)
        {
            if (value == null || value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
            {
                return value;
            }
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Rows that go through a channel: the fields' names, each row's values in their order and
        /// the source row it came from (the source's ID and the row's place in its output).
        /// </summary>
        internal class Rows
        {
            public Rows(string[] fields)
            {
                Fields = fields;
                Values = new List<string[]>();
                Origins = new List<KeyValuePair<string, int>>();
            }

            public string[] Fields { get; private set; }

            public List<string[]> Values { get; private set; }

            public List<KeyValuePair<string, int>> Origins { get; private set; }

            public void Add(string[] values, KeyValuePair<string, int> origin)
            {
                Values.Add(values);
                Origins.Add(origin);
            }
        }
    }
}
