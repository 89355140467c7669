using Elvizo.IXNEDEX.ClientInterfaces;

namespace Elvizo.IXNEDEX.Dataflows
{
    /// <summary>
    /// Base of the nodes of a dataflow: a name and the input and output ports.
    /// </summary>
    public abstract class AbstractDataflowNode : IDataflowNode
    {
        protected AbstractDataflowNode()
        {
            InputPorts = new IDataflowPort[0];
            OutputPorts = new IDataflowPort[0];
        }

        public string Name { get; set; }

        public IDataflowPort[] InputPorts { get; protected set; }

        public IDataflowPort[] OutputPorts { get; protected set; }
    }
}
