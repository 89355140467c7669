// Stand-in for the server's file server service: the file servers of fileservers.xml in its data folder, each with its files under a folder there.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Elvizo.IXNEDEX.SAL;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Services
{
    public class FileServerServiceFactory
    {
        private static readonly FileServerServiceFactory instance = new FileServerServiceFactory();

        public static FileServerServiceFactory Instance
        {
            get { return instance; }
        }

        public FileServerService FileServerService { get; } = new FileServerService();
    }

    public class FileServerService
    {
        /// <summary>The file server marked default; null when there is none.</summary>
        public FileServerConnection GetDefaultFileServerConnection()
        {
            XElement server = Servers().FirstOrDefault(s => (bool?)s.Attribute("default") == true);
            return server == null ? null : ToConnection(server);
        }

        public FileServerConnection[] GetFileServers()
        {
            return Servers().Select(ToConnection).ToArray();
        }

        /// <summary>The folders in a folder of the file server ("" or "/" for its top), as '/'-separated paths from its top, sorted.</summary>
        public string[] GetDirectories(string server, string path)
        {
            string root;
            string folder = Resolve(server, path, out root);
            return Relative(root, Directory.GetDirectories(folder));
        }

        /// <summary>The files in a folder of the file server, as '/'-separated paths from its top, sorted.</summary>
        public string[] GetFiles(string server, string path)
        {
            string root;
            string folder = Resolve(server, path, out root);
            return Relative(root, Directory.GetFiles(folder));
        }

        /// <summary>Opens a file of the file server, named by its '/'-separated path from the server's top, for reading.</summary>
        public Stream OpenFile(string server, string path)
        {
            string root;
            string file = FullPath(server, path, out root);
            if (!File.Exists(file))
            {
                throw new FileNotFoundException("The file server '" + server + "' has no file '" + path + "'.");
            }
            return File.OpenRead(file);
        }

        /// <summary>The local path of a '/'-separated path of the file server; throws for an unknown server or a path outside its top.</summary>
        internal static string LocalPath(string server, string path)
        {
            string root;
            return FullPath(server, path, out root);
        }

        private static XElement[] Servers()
        {
            return ServerData.Load("fileservers.xml", "fileServers").Root.Elements("fileServer").ToArray();
        }

        private static FileServerConnection ToConnection(XElement server)
        {
            return new FileServerConnection { Name = (string)server.Attribute("name"), Url = (string)server.Attribute("url") };
        }

        /// <summary>The full path of a folder of the server; throws for an unknown server, a path outside its top or a missing folder.</summary>
        private static string Resolve(string server, string path, out string root)
        {
            string folder = FullPath(server, path, out root);
            if (!Directory.Exists(folder))
            {
                throw new DirectoryNotFoundException("The file server '" + server + "' has no folder '" + path + "'.");
            }
            return folder;
        }

        /// <summary>The full path of a path of the server; throws for an unknown server or a path outside its top.</summary>
        private static string FullPath(string server, string path, out string root)
        {
            XElement element = Servers().FirstOrDefault(s => (string)s.Attribute("name") == server);
            if (element == null)
            {
                throw new ArgumentException("There is no file server '" + server + "'.");
            }
            root = Path.GetFullPath(Path.Combine(ServerData.Folder, (string)element.Attribute("folder")));
            string folder = Path.GetFullPath(Path.Combine(root, (path ?? string.Empty).TrimStart('/')));
            if (folder != root && !folder.StartsWith(root + Path.DirectorySeparatorChar))
            {
                throw new ArgumentException("The path '" + path + "' is outside the file server '" + server + "'.");
            }
            return folder;
        }

        private static string[] Relative(string root, string[] paths)
        {
            return paths.Select(p => p.Substring(root.Length + 1).Replace(Path.DirectorySeparatorChar, '/'))
                .OrderBy(p => p, StringComparer.OrdinalIgnoreCase)
                .ToArray();
        }
    }
}
