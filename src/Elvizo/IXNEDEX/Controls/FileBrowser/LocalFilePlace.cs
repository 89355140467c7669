/*
 * Browses the local disk as an IPlace whose whole state is one full path string. An empty string
 * stands for the level above the roots, where the logical drives are listed as folders. Open
 * descends by adding a name, and Up climbs through Directory.GetParent until it reaches that empty
 * level. GetFolders and GetDataItems read the current directory and return bare names, sorted
 * ignoring case.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Elvizo.IXNEDEX.Controls.FileBrowser
{
    /// <summary>
    /// The local file system, starting in the user's documents folder; above the roots are the drives.
    /// </summary>
    public class LocalFilePlace : IPlace
    {
        private string path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        public LocalFilePlace()
        {
            // If the documents folder is missing, the place starts at the drive list instead.
            if (!Directory.Exists(path))
            {
                path = string.Empty;
            }
        }

        public string Name
        {
            get { return "My Computer"; }
        }

        public string CurrentMachineName
        {
            get { return Environment.MachineName; }
        }

        public LocationDescriptor CurrentLocationDescriptor
        {
            get { return new LocationDescriptor(path, Path.DirectorySeparatorChar); }
        }

        public string CurrentDataItemName { get; set; }

        /// <summary>
        /// The drives while no folder is current.
        /// </summary>
        public string[] GetFolders()
        {
            if (path.Length == 0)
            {
                return Directory.GetLogicalDrives();
            }
            return Names(Directory.GetDirectories(path));
        }

        public string[] GetDataItems()
        {
            if (path.Length == 0)
            {
                return new string[0];
            }
            return Names(Directory.GetFiles(path));
        }

        public void Open(string folder)
        {
            // At the drive level the picked name is a drive root, which becomes the whole path;
            // deeper down, the name is joined to the current path.
            path = (path.Length == 0) ? folder : Path.Combine(path, folder);
        }

        public bool Up()
        {
            if (path.Length == 0)
            {
                return false;
            }
            // Trimming the separator first means a path ending in a separator climbs to its real
            // parent. A root such as "/" trims to empty, so the untrimmed path is used; its null
            // parent then leads to the drive level.
            string trimmed = path.TrimEnd(Path.DirectorySeparatorChar);
            DirectoryInfo parent = Directory.GetParent(trimmed.Length == 0 ? path : trimmed);
            path = (parent == null) ? string.Empty : parent.FullName;
            return true;
        }

        /// <summary>
        /// Goes to the folder if it exists.
        /// </summary>
        public void GoTo(string path)
        {
            // A relative path is resolved against the process's current directory before it is
            // stored.
            if (Directory.Exists(path))
            {
                this.path = Path.GetFullPath(path);
            }
        }

        /// <summary>
        /// Reduces full paths to their last component and sorts them ignoring case, so listings
        /// come out in the same order whatever order the file system returns.
        /// </summary>
        private static string[] Names(string[] paths)
        {
            List<string> names = new List<string>();
            foreach (string p in paths)
            {
                names.Add(Path.GetFileName(p));
            }
            names.Sort(StringComparer.OrdinalIgnoreCase);
            return names.ToArray();
        }
    }
}
