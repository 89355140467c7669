namespace Elvizo.IXNEDEX.WebServiceProxies.Dataflow
{
    /// <summary>
    /// A dataflow as the client sends it to be inspected: its ID, the names of its built-in inputs
    /// (null when it has none) and the flow itself.
    /// </summary>
    public class DataflowDefinition
    {
        public string id;

        public string[] inputs;

        public SAL.DataTypes.DataflowDefinition definition;
    }

    /// <summary>Records given to a built-in input of a dataflow for its inspection.</summary>
    public class InspectionInputData
    {
    }

    /// <summary>
    /// The server's answer to an inspection: where it leaves the run's records, and the files on
    /// the client's machine that the run waits for.
    /// </summary>
    public class InspectionInfo
    {
        public FileResource[] fileResources;

        public string previewPath;
    }

    /// <summary>A file on the client's machine that the server asks for: the file and where to send it.</summary>
    public class FileResource
    {
        public string id;

        public string localPath;

        public string url;
    }
}
