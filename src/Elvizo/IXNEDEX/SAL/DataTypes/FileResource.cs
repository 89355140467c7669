namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>A file on the client's machine that the server asks for: its ID, the file and where to send it.</summary>
    public class FileResource
    {
        public string ID { get; set; }

        public string LocalPath { get; set; }

        public string Url { get; set; }
    }
}
