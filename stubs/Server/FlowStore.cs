// Stand-in for the server: the store of one kind of flow, each kept as flows/<id><extension> of its data folder as its definition's XML.
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.SAL.Services
{
    internal class FlowStore<T> where T : class, IFlowDefinition
    {
        private readonly XmlSerializer serializer = new XmlSerializer(typeof(T));
        private readonly string extension;
        private readonly string kind;

        /// <param name="extension">The file ending of the kind (".dflow.xml", ".pflow.xml").</param>
        /// <param name="kind">The kind's name in messages ("dataflow", "process flow").</param>
        public FlowStore(string extension, string kind)
        {
            this.extension = extension;
            this.kind = kind;
        }

        /// <summary>The stored flow's XML text; throws when there is none.</summary>
        public string Export(string id)
        {
            string file = ServerData.FlowFile(id, extension);
            if (!File.Exists(file))
            {
                throw new ArgumentException("There is no " + kind + " '" + id + "'.");
            }
            return File.ReadAllText(file);
        }

        /// <summary>The IDs of the stored flows, in name order.</summary>
        public string[] GetIDs()
        {
            string folder = Path.Combine(ServerData.Folder, "flows");
            if (!Directory.Exists(folder))
            {
                return new string[0];
            }
            return Directory.GetFiles(folder, "*" + extension)
                .Select(f => Path.GetFileName(f))
                .Select(f => f.Substring(0, f.Length - extension.Length))
                .OrderBy(id => id, StringComparer.OrdinalIgnoreCase)
                .ToArray();
        }

        /// <summary>The stored flow; null when there is none.</summary>
        public T Get(string id)
        {
            string file = ServerData.FlowFile(id, extension);
            if (!File.Exists(file))
            {
                return null;
            }
            using (FileStream stream = File.OpenRead(file))
            {
                return (T)serializer.Deserialize(stream);
            }
        }

        /// <summary>Stores the flow as it is, over a stored one with its ID.</summary>
        public void Write(T definition)
        {
            string file = ServerData.FlowFile(definition.ID, extension);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (FileStream stream = File.Create(file))
            {
                serializer.Serialize(stream, definition);
            }
        }

        /// <summary>The flow of an exported text; throws ArgumentException when the text is not one, or its ID can't be stored.</summary>
        public T Read(string text)
        {
            try
            {
                T definition;
                using (var reader = new StringReader(text ?? string.Empty))
                {
                    definition = (T)serializer.Deserialize(reader);
                }
                ServerData.FlowFile(definition.ID, extension);
                return definition;
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is ArgumentException)
            {
                throw new ArgumentException("The file is not a " + kind + ": " + (ex.InnerException ?? ex).Message, ex);
            }
        }
    }
}
