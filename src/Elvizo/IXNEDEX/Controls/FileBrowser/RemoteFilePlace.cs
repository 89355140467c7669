/*
 * Browses the server's file servers as an IPlace with two pieces of state. The first is the
 * machine name, which is null at the top level, where the file servers themselves are listed as
 * folders. The second is a path relative to that machine's root. Open first picks a machine and
 * then adds folder names; Up strips the last segment and, at the root, leaves the machine. Every
 * listing goes through the FileServerService with the current machine and path.
 */
using System;
using System.Collections.Generic;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Services;

namespace Elvizo.IXNEDEX.Controls.FileBrowser
{
    /// <summary>
    /// The file servers of the server: at the top the file servers (the machines), below them their
    /// folders. Paths are relative to the file server's root and '/'-separated.
    /// </summary>
    public class RemoteFilePlace : IPlace
    {
        private const char Separator = '/';

        protected readonly FileServerService fileServerService;
        private string machineName;
        private string path = string.Empty;

        public RemoteFilePlace(FileServerService fileServerService)
        {
            if (fileServerService == null)
            {
                throw new ArgumentNullException("fileServerService");
            }
            this.fileServerService = fileServerService;
        }

        public virtual string Name
        {
            get { return "File servers"; }
        }

        public string CurrentMachineName
        {
            get { return machineName; }
            protected set
            {
                machineName = value;
                // Changing the machine always restarts at its root, because the old path belongs
                // to another file server.
                path = string.Empty;
            }
        }

        public LocationDescriptor CurrentLocationDescriptor
        {
            get { return new LocationDescriptor(path, Separator); }
        }

        public string CurrentDataItemName { get; set; }

        /// <summary>
        /// Whether Up may leave a file server for the list of file servers.
        /// </summary>
        protected virtual bool CanLeaveMachine
        {
            get { return true; }
        }

        public string[] GetFolders()
        {
            if (machineName == null)
            {
                List<string> names = new List<string>();
                foreach (var connection in fileServerService.GetFileServers())
                {
                    names.Add(connection.Name);
                }
                return names.ToArray();
            }
            return LastSegments(fileServerService.GetDirectories(machineName, path));
        }

        public string[] GetDataItems()
        {
            if (machineName == null)
            {
                return new string[0];
            }
            return LastSegments(fileServerService.GetFiles(machineName, path));
        }

        public void Open(string folder)
        {
            if (machineName == null)
            {
                CurrentMachineName = folder;
            }
            else
            {
                // For example, path "a" with folder "b" gives "a/b"; the first folder under the
                // root gets no leading separator.
                path = (path.Length == 0) ? folder : path + Separator + folder;
            }
        }

        public bool Up()
        {
            // Up from "a/b" gives "a", and from "a" gives the root; only at the root does Up leave
            // the machine.
            if (path.Length > 0)
            {
                int last = path.LastIndexOf(Separator);
                path = (last < 0) ? string.Empty : path.Substring(0, last);
                return true;
            }
            if (machineName != null && CanLeaveMachine)
            {
                // Set directly rather than through the setter, since the path is already empty
                // here.
                machineName = null;
                return true;
            }
            return false;
        }

        public void GoTo(string path)
        {
            // Leading and trailing separators are removed, so "/a/b/" becomes "a/b" and null
            // becomes the root; the folder's existence is not checked.
            this.path = (path ?? string.Empty).Trim(Separator);
        }

        /// <summary>
        /// The names of the given relative paths.
        /// </summary>
        private static string[] LastSegments(IEnumerable<string> paths)
        {
            List<string> names = new List<string>();
            foreach (string p in paths)
            {
                // A trailing separator is dropped first, so "a/b/" gives "b". A path with no
                // separator gives itself, because LastIndexOf returns -1 and the substring starts
                // at 0.
                string trimmed = p.TrimEnd(Separator);
                names.Add(trimmed.Substring(trimmed.LastIndexOf(Separator) + 1));
            }
            return names.ToArray();
        }
    }
}
