// Stand-in for the server's dataflow service: dataflows kept as flows/<id>.dflow.xml of its data folder, stage descriptors from the view archives, validation, runs (kept as jobs) and import.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.SAL.Services
{
    public partial class DataflowService : IDataflowService
    {
        private static readonly FlowStore<DataflowDefinition> flows = new FlowStore<DataflowDefinition>(".dflow.xml", "dataflow");
        private static readonly XmlSerializer descriptorsSerializer = new XmlSerializer(typeof(StageDescriptor[]));

        public string ExportDataflowByID(string id)
        {
            return flows.Export(id);
        }

        public string[] GetDataflowIDs()
        {
            return flows.GetIDs();
        }

        public DataflowDefinition GetDataflow(string id)
        {
            return flows.Get(id);
        }

        /// <summary>Stores the flow; the stored flow's creator and creation date stay, the signed-in user and now become its last change.</summary>
        public void SaveDataflow(DataflowDefinition definition)
        {
            string user = ServiceFacade.Instance.Connection?.UserName;
            DateTime now = DateTime.Now;
            DataflowDefinition stored = GetDataflow(definition.ID);
            definition.CreatedBy = stored != null ? stored.CreatedBy : user;
            definition.CreatedDate = stored != null ? stored.CreatedDate : now;
            definition.LastModifiedBy = user;
            definition.LastModifiedDate = now;
            flows.Write(definition);
        }

        /// <summary>
        /// Checks each stage and report: the server must offer its type, it must have settings, and
        /// each input port that is neither optional nor a report's must have a channel; an embedded
        /// flow's stages are checked inside it, their Flow being "/" and the embedded stages' names.
        /// </summary>
        public ValidationResults ValidateDataflow(DataflowDefinition definition)
        {
            var errors = new List<ValidationError>();
            Validate(definition, "/", GetStageDescriptors(), errors);
            return new ValidationResults { Success = errors.Count == 0, Errors = new string[0], ValidationErrors = errors.ToArray() };
        }

        private static void Validate(DataflowDefinition definition, string flow, List<StageDescriptor> descriptors, List<ValidationError> errors)
        {
            ChannelDefinition[] channels = definition.Channels ?? new ChannelDefinition[0];
            foreach (DataflowNodeDefinition node in (definition.Nodes ?? new DataflowNodeDefinition[0]).Concat(definition.Reports ?? new ReportDefinition[0]))
            {
                StageDefinition stage = node as StageDefinition;
                ReportDefinition report = node as ReportDefinition;
                if (stage != null && stage.EmbeddedFlow != null)
                {
                    Validate(stage.EmbeddedFlow, (flow == "/" ? string.Empty : flow) + "/" + stage.Name, descriptors, errors);
                }
                else if (stage != null || report != null)
                {
                    string name = stage != null ? stage.StageName : report.DescriptorName;
                    string what = stage != null ? "stage" : "report";
                    if (!descriptors.Any(d => d.name == name || d.typeName == name))
                    {
                        errors.Add(StageError(node, flow, "The server offers no " + what + " '" + name + "'."));
                    }
                    else if (string.IsNullOrEmpty(stage != null ? stage.Settings : report.Settings))
                    {
                        errors.Add(StageError(node, flow, "The " + what + " is not configured."));
                    }
                }
                foreach (PortDefinition port in node.InputPorts ?? new PortDefinition[0])
                {
                    if (!port.IsOptional && !port.IsReport && !channels.Any(c => c.ToNode == node.ID && c.ToPort == port.ID))
                    {
                        errors.Add(StageError(node, flow, "The input port '" + (port.Name ?? port.ID) + "' has no channel."));
                    }
                }
            }
        }

        private static ValidationError StageError(DataflowNodeDefinition node, string flow, string message)
        {
            return new ValidationError { Label = node.Name, Flow = flow, Error = message, ErrorType = validationErrorType.Stage };
        }

        /// <summary>The errors of a failed validation as one text, a line each: the item's path and the message.</summary>
        internal static string Describe(ValidationResults results)
        {
            return string.Join(Environment.NewLine, (results.Errors ?? new string[0]).Concat((results.ValidationErrors ?? new ValidationError[0])
                .Select(e => (e.Flow == "/" ? string.Empty : e.Flow.Substring(1) + "/") + e.Label + ": " + e.Error)));
        }

        /// <summary>
        /// Validates the dataflow, then runs it in-process and keeps the run as a job: processed are
        /// the rows the sources read, succeeded the rows the sinks wrote, failed the rows a stage
        /// refused; each file a sink wrote is a "delimited" resource bundle of the job, each table a
        /// "table" one. A stage that can't do its work fails the job with its message.
        /// </summary>
        public string RunDataflow(DataflowDefinition definition)
        {
            ValidationResults results = ValidateDataflow(definition);
            if (!results.Success)
            {
                throw new InvalidOperationException("The dataflow '" + definition.ID + "' is not valid:" + Environment.NewLine + Describe(results));
            }
            JobService jobs = ServiceFacade.Instance.JobService;
            Job job = jobs.Start(definition.ID, "Dataflow");
            new DataflowEngine(GetStageDescriptors()).RunAs(job, definition);
            return job.ID;
        }

        /// <summary>Stores the dataflow of an exported text under its own ID, over a stored one with that ID.</summary>
        public string ImportDataflow(string text)
        {
            DataflowDefinition definition = flows.Read(text);
            SaveDataflow(definition);
            return definition.ID;
        }

        /// <summary>The descriptors of every archive of archives/archives.xml that has console-inf/stage-descriptors.xml.</summary>
        public List<StageDescriptor> GetStageDescriptors()
        {
            var descriptors = new List<StageDescriptor>();
            string archives = Path.Combine(ServerData.Folder, "archives");
            foreach (XElement archive in XDocument.Load(Path.Combine(archives, "archives.xml")).Root.Elements("archive"))
            {
                string file = Path.Combine(archives, (string)archive.Attribute("name"), (string)archive.Attribute("version"), "console-inf", "stage-descriptors.xml");
                if (File.Exists(file))
                {
                    using (FileStream stream = File.OpenRead(file))
                    {
                        descriptors.AddRange((StageDescriptor[])descriptorsSerializer.Deserialize(stream));
                    }
                }
            }
            return descriptors;
        }
    }
}
