using System;
using System.Configuration;
using System.IO;

namespace Elvizo.IXNEDEX.Core
{
    /// <summary>
    /// Where the program finds the server's view archives and keeps its cache of descriptors.
    /// </summary>
    public static class ApplicationPaths
    {
        /// <summary>The folder of the view archives, named by the G1Assemblies setting, relative to the program's folder.</summary>
        public static DirectoryInfo G1Assemblies
        {
            get { return new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["G1Assemblies"] ?? "archives")); }
        }

        private static DirectoryInfo Descriptors
        {
            get { return new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Elvizo", "IXNEDEX", "descriptors")); }
        }

        /// <summary>The cached descriptors, or null where there is no cache.</summary>
        public static FileInfo[] DescriptorFiles
        {
            get { return Descriptors.Exists ? Descriptors.GetFiles() : null; }
        }

        public static void DeleteDescriptorFiles()
        {
            if (Descriptors.Exists)
            {
                Descriptors.Delete(true);
            }
        }
    }
}
