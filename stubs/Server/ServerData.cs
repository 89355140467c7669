// Stand-in for the server: where its data lives, the folder named by the ServerDataFolder setting.
using System;
using System.Configuration;
using System.IO;
using System.Xml.Linq;

namespace Elvizo.IXNEDEX.SAL
{
    internal static class ServerData
    {
        /// <summary>The data folder, relative to the program's folder unless the setting gives a full path.</summary>
        public static string Folder
        {
            get
            {
                string folder = ConfigurationManager.AppSettings["ServerDataFolder"] ?? "server-data";
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
            }
        }

        /// <summary>The server's own description: its version and its users.</summary>
        public static XElement Server
        {
            get { return XDocument.Load(Path.Combine(Folder, "server.xml")).Root; }
        }

        /// <summary>A file of the data folder; an empty document with the given root when the file isn't there.</summary>
        public static XDocument Load(string file, string root)
        {
            string path = Path.Combine(Folder, file);
            return File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement(root));
        }

        public static void Save(XDocument document, string file)
        {
            document.Save(Path.Combine(Folder, file));
        }

        /// <summary>The file of a flow in flows/: its ID with the kind's extension (".pflow.xml", ".dflow.xml").
        /// Throws when the ID is empty or can't be a file name.</summary>
        public static string FlowFile(string id, string extension)
        {
            if (string.IsNullOrEmpty(id) || id.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || id.Trim('.').Length == 0)
            {
                throw new ArgumentException("Not a flow ID: '" + id + "'.");
            }
            return Path.Combine(Folder, "flows", id + extension);
        }
    }
}
