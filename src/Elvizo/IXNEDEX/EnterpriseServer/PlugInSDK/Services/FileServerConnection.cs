namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Services
{
    /// <summary>
    /// A file server the server reads and writes files on, by name, and its URL ("file://name/"
    /// for the server's own file server, "webhdfs://host:port/..." for a Hadoop server).
    /// </summary>
    public class FileServerConnection
    {
        public string Name { get; set; }

        public string Url { get; set; }
    }
}
