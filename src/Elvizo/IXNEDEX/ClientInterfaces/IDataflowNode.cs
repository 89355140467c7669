using System.Collections;

namespace Elvizo.IXNEDEX.ClientInterfaces
{
    /// <summary>
    /// A node of a dataflow: a stage, a report or a built-in input or output.
    /// </summary>
    public interface IDataflowNode
    {
        string ID { get; }

        IDataflowPort[] InputPorts { get; }

        IDataflowPort[] OutputPorts { get; }

        /// <summary>The fields that leave the node through the output port.</summary>
        IList GetOutputFields(string portId);

        /// <summary>The fields that reach the node through the input port.</summary>
        IList GetInputFields(string portId);
    }
}
