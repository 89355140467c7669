// Stand-in for the server's dataflow service: dataflows kept as flows/<id>.dflow.xml of its data folder, stage descriptors from the view archives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.SAL.Services
{
    public class DataflowService : IDataflowService
    {
        private const string Extension = ".dflow.xml";
        private static readonly XmlSerializer flowSerializer = new XmlSerializer(typeof(DataflowDefinition));
        private static readonly XmlSerializer descriptorsSerializer = new XmlSerializer(typeof(StageDescriptor[]));

        public string ExportDataflowByID(string id)
        {
            string file = ServerData.FlowFile(id, Extension);
            if (!File.Exists(file))
            {
                throw new ArgumentException("There is no dataflow '" + id + "'.");
            }
            return File.ReadAllText(file);
        }

        public string[] GetDataflowIDs()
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

        public DataflowDefinition GetDataflow(string id)
        {
            string file = ServerData.FlowFile(id, Extension);
            if (!File.Exists(file))
            {
                return null;
            }
            using (FileStream stream = File.OpenRead(file))
            {
                return (DataflowDefinition)flowSerializer.Deserialize(stream);
            }
        }

        public void SaveDataflow(DataflowDefinition definition)
        {
            string file = ServerData.FlowFile(definition.ID, Extension);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (FileStream stream = File.Create(file))
            {
                flowSerializer.Serialize(stream, definition);
            }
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
