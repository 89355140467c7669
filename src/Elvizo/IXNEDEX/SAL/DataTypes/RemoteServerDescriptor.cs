namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A remote server that runs stages for this server, and whether it can be reached.
    /// </summary>
    public class RemoteServerDescriptor
    {
        public string Name { get; set; }

        public bool IsAvailable { get; set; }
    }
}
