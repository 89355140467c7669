using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.Common.Applications.Editing;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Fired before a dataflow's exposed version is withdrawn; a handler may set Cancel.</summary>
    public class BeforeDataflowUnExposedEvent : AbstractCancellableEvent
    {
        public BeforeDataflowUnExposedEvent(string flowId, ChangeTypes changeType)
        {
            FlowId = flowId;
            ChangeType = changeType;
        }

        public string FlowId { get; private set; }

        public ChangeTypes ChangeType { get; private set; }
    }
}
