namespace Elvizo.IXNEDEX.ClientInterfaces
{
    /// <summary>
    /// A node of a dataflow: a stage, a report or a built-in input or output.
    /// </summary>
    public interface IDataflowNode
    {
        IDataflowPort[] InputPorts { get; }

        IDataflowPort[] OutputPorts { get; }
    }
}
