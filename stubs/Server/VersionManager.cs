// Stand-in for the server's version store: versions/<flowId>/<n>.xml (the flow at version n) and versions/<flowId>/history.xml of its data folder; a process flow's exposed version also in flows/exposed.xml.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;

namespace Elvizo.IXNEDEX.SAL.Services
{
    /// <summary>
    /// history.xml: &lt;history flow type&gt; ("Dataflow" or "ProcessFlow") with a &lt;version id
    /// number name comment createdBy created exposed&gt; per version, oldest first; a new version's
    /// number is one past the highest there.
    /// </summary>
    public class VersionManager : IVersionManager
    {
        private const string DataflowType = "Dataflow";
        private const string ProcessFlowType = "ProcessFlow";
        private static readonly XmlSerializer dataflowSerializer = new XmlSerializer(typeof(DataflowDefinition));
        private static readonly XmlSerializer processFlowSerializer = new XmlSerializer(typeof(ProcessFlowDefinition));

        public VersionHistory[] GetVersionHistory(string flowId, string flowType)
        {
            XElement history = LoadHistory(flowId).Root;
            if ((string)history.Attribute("type") != KindOf(flowType))
            {
                return new VersionHistory[0];
            }
            return history.Elements("version").Reverse().Select(ToVersionHistory).ToArray();
        }

        public VersionHistory Add(IFlowDefinition flowDefinition, string name, string comment)
        {
            string kind = flowDefinition is DataflowDefinition ? DataflowType : ProcessFlowType;
            XDocument document = LoadHistory(flowDefinition.ID);
            XElement history = document.Root;
            if (history.Attribute("type") != null && (string)history.Attribute("type") != kind)
            {
                throw new InvalidOperationException("The versions of '" + flowDefinition.ID + "' are those of another kind of flow.");
            }
            int number = history.Elements("version").Select(v => (int)v.Attribute("number")).DefaultIfEmpty(0).Max() + 1;
            var version = new XElement("version",
                new XAttribute("id", Guid.NewGuid().ToString()),
                new XAttribute("number", number),
                new XAttribute("name", string.IsNullOrEmpty(name) ? "Version " + number : name),
                new XAttribute("comment", comment ?? string.Empty),
                new XAttribute("createdBy", ServiceFacade.Instance.Connection?.UserName ?? string.Empty),
                new XAttribute("created", DateTime.Now),
                new XAttribute("exposed", false));
            string folder = FlowFolder(flowDefinition.ID);
            Directory.CreateDirectory(folder);
            using (FileStream stream = File.Create(Path.Combine(folder, number + ".xml")))
            {
                (kind == DataflowType ? dataflowSerializer : processFlowSerializer).Serialize(stream, flowDefinition);
            }
            history.SetAttributeValue("flow", flowDefinition.ID);
            history.SetAttributeValue("type", kind);
            history.Add(version);
            SaveHistory(document, flowDefinition.ID);
            return ToVersionHistory(version);
        }

        public void Update(string versionId, string name, string comment)
        {
            XElement version = FindVersion(versionId);
            version.SetAttributeValue("name", name ?? string.Empty);
            version.SetAttributeValue("comment", comment ?? string.Empty);
            SaveHistory(version.Document, FlowIdOf(version));
        }

        public void Remove(string versionId)
        {
            XElement version = FindVersion(versionId);
            if ((bool)version.Attribute("exposed"))
            {
                throw new InvalidOperationException("The version '" + (string)version.Attribute("name") + "' is exposed; withdraw it before removing it.");
            }
            string flowId = FlowIdOf(version);
            File.Delete(Path.Combine(FlowFolder(flowId), (int)version.Attribute("number") + ".xml"));
            XDocument document = version.Document;
            version.Remove();
            SaveHistory(document, flowId);
        }

        public DataflowDefinition GetDataflow(string versionId)
        {
            return (DataflowDefinition)ReadFlow(FindVersion(versionId), DataflowType);
        }

        public ProcessFlowDefinition GetProcessFlow(string versionId)
        {
            return (ProcessFlowDefinition)ReadFlow(FindVersion(versionId), ProcessFlowType);
        }

        public IFlowDefinition GetFlow(string flowType, string versionId)
        {
            return ReadFlow(FindVersion(versionId), KindOf(flowType));
        }

        /// <summary>
        /// Validates the version as the flow services do; a version that fails is left as it was.
        /// One that passes becomes the flow's only exposed version.
        /// </summary>
        public ValidationResults Expose(string flowType, string versionId)
        {
            XElement version = FindVersion(versionId);
            string kind = KindOf(flowType);
            IFlowDefinition definition = ReadFlow(version, kind);
            ServiceFacade facade = ServiceFacade.Instance;
            ValidationResults results = kind == DataflowType
                ? facade.DataFlowService.ValidateDataflow((DataflowDefinition)definition)
                : facade.ProcessflowService.ValidateProcessFlow((ProcessFlowDefinition)definition);
            if (results.Success)
            {
                string flowId = FlowIdOf(version);
                foreach (XElement other in version.Parent.Elements("version"))
                {
                    other.SetAttributeValue("exposed", other == version);
                }
                SaveHistory(version.Document, flowId);
                SetExposed(kind, flowId, versionId);
            }
            return results;
        }

        public void UnExpose(string flowType, string flowId)
        {
            XDocument document = LoadHistory(flowId);
            if ((string)document.Root.Attribute("type") == KindOf(flowType))
            {
                foreach (XElement version in document.Root.Elements("version"))
                {
                    version.SetAttributeValue("exposed", false);
                }
                SaveHistory(document, flowId);
            }
            SetExposed(KindOf(flowType), flowId, null);
        }

        /// <summary>Lists a process flow's exposed version in flows/exposed.xml, which the process-flow service reads, or drops it there when versionId is null.</summary>
        private static void SetExposed(string kind, string flowId, string versionId)
        {
            if (kind != ProcessFlowType)
            {
                return;
            }
            string file = Path.Combine("flows", "exposed.xml");
            XDocument exposed = ServerData.Load(file, "exposed");
            exposed.Root.Elements("flow").Where(e => (string)e.Attribute("id") == flowId).Remove();
            if (versionId != null)
            {
                exposed.Root.Add(new XElement("flow", new XAttribute("id", flowId), new XAttribute("version", versionId)));
            }
            Directory.CreateDirectory(Path.Combine(ServerData.Folder, "flows"));
            ServerData.Save(exposed, file);
        }

        private static string KindOf(string flowType)
        {
            return flowType == DataflowType ? DataflowType : ProcessFlowType;
        }

        private static IFlowDefinition ReadFlow(XElement version, string kind)
        {
            if ((string)version.Parent.Attribute("type") != kind)
            {
                throw new InvalidOperationException("The version '" + (string)version.Attribute("id") + "' is not one of a " + (kind == DataflowType ? "dataflow." : "process flow."));
            }
            string file = Path.Combine(FlowFolder(FlowIdOf(version)), (int)version.Attribute("number") + ".xml");
            using (FileStream stream = File.OpenRead(file))
            {
                return (IFlowDefinition)(kind == DataflowType ? dataflowSerializer : processFlowSerializer).Deserialize(stream);
            }
        }

        /// <summary>The version's entry in the history of whichever flow has it; throws ArgumentException when none has.</summary>
        private static XElement FindVersion(string versionId)
        {
            string versions = Path.Combine(ServerData.Folder, "versions");
            if (Directory.Exists(versions))
            {
                foreach (string file in Directory.GetFiles(versions, "history.xml", SearchOption.AllDirectories))
                {
                    XElement version = XDocument.Load(file).Root.Elements("version").FirstOrDefault(v => (string)v.Attribute("id") == versionId);
                    if (version != null)
                    {
                        return version;
                    }
                }
            }
            throw new ArgumentException("There is no version '" + versionId + "'.");
        }

        private static VersionHistory ToVersionHistory(XElement version)
        {
            return new VersionHistory
            {
                VersionId = (string)version.Attribute("id"),
                Name = (string)version.Attribute("name"),
                Comment = (string)version.Attribute("comment"),
                IsExposed = (bool)version.Attribute("exposed"),
            };
        }

        private static string FlowIdOf(XElement version)
        {
            return (string)version.Parent.Attribute("flow");
        }

        /// <summary>versions/&lt;flowId&gt;; throws when the ID can't be a flow's, as the flow services do.</summary>
        private static string FlowFolder(string flowId)
        {
            ServerData.FlowFile(flowId, string.Empty);
            return Path.Combine(ServerData.Folder, "versions", flowId);
        }

        private static XDocument LoadHistory(string flowId)
        {
            FlowFolder(flowId);
            return ServerData.Load(Path.Combine("versions", flowId, "history.xml"), "history");
        }

        private static void SaveHistory(XDocument document, string flowId)
        {
            Directory.CreateDirectory(FlowFolder(flowId));
            ServerData.Save(document, Path.Combine("versions", flowId, "history.xml"));
        }
    }
}
