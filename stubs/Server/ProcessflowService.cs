// Stand-in for the server's process-flow service: flows kept as flows/<id>.pflow.xml of its data folder, exposure in flows/exposed.xml, activity descriptors from the view archives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.SAL.Services
{
    public class ProcessflowService : IProcessflowService
    {
        private const string Extension = ".pflow.xml";
        private static readonly XmlSerializer flowSerializer = new XmlSerializer(typeof(ProcessFlowDefinition));
        private static readonly XmlSerializer descriptorsSerializer = new XmlSerializer(typeof(ActivityDescriptor[]));

        /// <summary>Whether flows/exposed.xml lists the flow; no flow is exposed until something adds it there.</summary>
        public bool IsExposed(string id)
        {
            return ServerData.Load(Path.Combine("flows", "exposed.xml"), "exposed").Root.Elements("flow")
                .Any(e => (string)e.Attribute("id") == id);
        }

        public string ExportProcessFlowByID(string id)
        {
            string file = ServerData.FlowFile(id, Extension);
            if (!File.Exists(file))
            {
                throw new ArgumentException("There is no process flow '" + id + "'.");
            }
            return File.ReadAllText(file);
        }

        public string[] GetProcessFlowIDs()
        {
            string folder = Path.Combine(ServerData.Folder, "flows");
            if (!Directory.Exists(folder))
            {
                return new string[0];
            }
            return Directory.GetFiles(folder, "*" + Extension)
                .Select(f => Path.GetFileName(f))
                .Select(f => f.Substring(0, f.Length - Extension.Length))
                .OrderBy(id => id, StringComparer.OrdinalIgnoreCase)
                .ToArray();
        }

        public ProcessFlowDefinition GetProcessFlow(string id)
        {
            string file = ServerData.FlowFile(id, Extension);
            if (!File.Exists(file))
            {
                return null;
            }
            using (FileStream stream = File.OpenRead(file))
            {
                return (ProcessFlowDefinition)flowSerializer.Deserialize(stream);
            }
        }

        /// <summary>Stores the flow; the stored flow's creator and creation date stay, the signed-in user and now become its last change.</summary>
        public void SaveProcessFlow(ProcessFlowDefinition definition)
        {
            string file = ServerData.FlowFile(definition.ID, Extension);
            string user = ServiceFacade.Instance.Connection?.UserName;
            DateTime now = DateTime.Now;
            ProcessFlowDefinition stored = GetProcessFlow(definition.ID);
            definition.CreatedBy = stored != null ? stored.CreatedBy : user;
            definition.CreatedDate = stored != null ? stored.CreatedDate : now;
            definition.LastModifiedBy = user;
            definition.LastModifiedDate = now;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (FileStream stream = File.Create(file))
            {
                flowSerializer.Serialize(stream, definition);
            }
        }

        /// <summary>The descriptors of every archive of archives/archives.xml that has console-inf/activity-descriptors.xml.</summary>
        public List<ActivityDescriptor> GetActivityDescriptors()
        {
            var descriptors = new List<ActivityDescriptor>();
            string archives = Path.Combine(ServerData.Folder, "archives");
            foreach (XElement archive in XDocument.Load(Path.Combine(archives, "archives.xml")).Root.Elements("archive"))
            {
                string file = Path.Combine(archives, (string)archive.Attribute("name"), (string)archive.Attribute("version"), "console-inf", "activity-descriptors.xml");
                if (File.Exists(file))
                {
                    using (FileStream stream = File.OpenRead(file))
                    {
                        descriptors.AddRange((ActivityDescriptor[])descriptorsSerializer.Deserialize(stream));
                    }
                }
            }
            return descriptors;
        }
    }
}
