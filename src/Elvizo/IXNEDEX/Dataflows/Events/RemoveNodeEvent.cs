using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Dataflows.Events
{
    /// <summary>Asks the editor to delete the node (a stage or a built-in input or output) with its channels.</summary>
    public class RemoveNodeEvent : AbstractEvent
    {
        public RemoveNodeEvent(IDataflowNode node)
        {
            Node = node;
        }

        public IDataflowNode Node { get; private set; }
    }
}
