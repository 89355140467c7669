namespace Elvizo.IXNEDEX.ClientInterfaces
{
    /// <summary>
    /// A port of a dataflow node.
    /// </summary>
    public interface IDataflowPort
    {
        string ID { get; }
    }
}
