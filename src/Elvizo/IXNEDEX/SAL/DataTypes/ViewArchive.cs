namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// An archive of client parts (tools, plug-ins, resources) that the server offers, by name
    /// and version; remote when it comes from a remote server.
    /// </summary>
    public class ViewArchive
    {
        public string name;

        public string version;

        public bool remote;

        public bool resource;

        /// <summary>The type names of the dataflow stages that the archive holds.</summary>
        public string[] stages;

        /// <summary>Whether the archive holds resources only, and no tools.</summary>
        public bool IsResourceArchive()
        {
            return resource;
        }
    }
}
