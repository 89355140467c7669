using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ProcessFlows.Activities;

namespace Elvizo.IXNEDEX.ProcessFlows.Events
{
    /// <summary>Tells that the activity has a new painter, for the canvas to show.</summary>
    public class ActivityPainterChangedEvent : AbstractEvent
    {
        public ActivityPainterChangedEvent(Activity processFlowNode)
        {
            ProcessFlowNode = processFlowNode;
        }

        public Activity ProcessFlowNode { get; private set; }
    }
}
