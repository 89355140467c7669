using System.Collections;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Managers.Painters;

namespace Elvizo.IXNEDEX.Dataflows.BuiltIns
{
    /// <summary>
    /// A built-in node of a dataflow: where a flow run as a service takes its records (Input) or
    /// gives them back (Output).
    /// </summary>
    public abstract class DataflowInterface : AbstractDataflowNode
    {
    }

    /// <summary>The flow's input: one output port giving the fields set on it.</summary>
    public class Input : DataflowInterface
    {
        public Input()
        {
            OutputPorts = new IDataflowPort[] { new Port("output", this) };
        }
    }

    /// <summary>The flow's output: one input port taking what reaches it.</summary>
    public class Output : DataflowInterface
    {
        public Output()
        {
            InputPorts = new IDataflowPort[] { new Port("input", this) };
        }
    }
}
