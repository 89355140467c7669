using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ClientInterfaces;

namespace Elvizo.IXNEDEX.Dataflows.Events
{
    /// <summary>The painter of a stage changed, so its node is drawn again.</summary>
    public class StagePainterChangedEvent : AbstractEvent
    {
        public StagePainterChangedEvent(IDataflowNode dataflowNode)
        {
            DataflowNode = dataflowNode;
        }

        public IDataflowNode DataflowNode { get; private set; }
    }
}
