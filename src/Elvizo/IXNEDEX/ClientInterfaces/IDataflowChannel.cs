namespace Elvizo.IXNEDEX.ClientInterfaces
{
    /// <summary>
    /// A channel of a dataflow: it carries the fields of an output port to an input port.
    /// </summary>
    public interface IDataflowChannel
    {
        string ID { get; }

        IDataflowPort FromPort { get; set; }

        IDataflowPort ToPort { get; set; }
    }
}
