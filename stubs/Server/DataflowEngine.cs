// Stand-in for the server's dataflow engine: runs a dataflow in-process, each stage of the sample archive by its type name, on the default file server's files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Services;
using Elvizo.IXNEDEX.SAL.DataTypes;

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
        /// Runs the flow as the job: the rows read, written and refused and the files the sinks
        /// wrote ("delimited" resource bundles) go into the job, which ends as succeeded, or failed
        /// with the message of a stage that couldn't do its work.
        /// </summary>
        public void RunAs(Job job, DataflowDefinition definition)
        {
            string failure = null;
            try
            {
                Run(definition);
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is IOException || ex is ArgumentException || ex is System.Xml.XmlException || ex is UnauthorizedAccessException)
            {
                failure = ex.Message;
            }
            job.Processed = Read;
            job.Succeeded = Written;
            job.Failed = Refused;
            JobService.AddBundles(job, "delimited", Files);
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
                    Read++;
                    string[] values = Split(line, delimiter);
                    if (values.Length == rows.Fields.Length)
                    {
                        rows.Add(values, new KeyValuePair<string, int>(node.ID, rows.Values.Count));
                    }
                    else
                    {
                        Refused++;
                    }
                }
                return rows;
            }
        }

        /// <summary>The rows with the field of &lt;uppercase-field field&gt; in upper case; the field must come in.</summary>
        private static Rows UppercaseField(string stageName, XElement settings, Rows input)
        {
            string field = Required(stageName, settings, "field");
            int index = Array.IndexOf(input.Fields, field);
            if (index < 0)
            {
                throw new InvalidOperationException("The field '" + field + "' doesn't come into the stage '" + stageName + "'.");
            }
            Rows rows = new Rows(input.Fields);
            for (int row = 0; row < input.Values.Count; row++)
            {
                string[] copy = (string[])input.Values[row].Clone();
                copy[index] = copy[index].ToUpperInvariant();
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
            if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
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
