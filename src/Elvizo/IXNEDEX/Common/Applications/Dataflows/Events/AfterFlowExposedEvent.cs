using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Tells that a version of the flow was exposed (true) or withdrawn (false).</summary>
    public class AfterFlowExposedEvent : AbstractEvent
    {
        public AfterFlowExposedEvent(bool exposed)
        {
            Exposed = exposed;
        }

        public bool Exposed { get; private set; }
    }
}
