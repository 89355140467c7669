using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ProcessFlows.Activities;

namespace Elvizo.IXNEDEX.ProcessFlows.Events
{
    /// <summary>Asks for the activity's painter to be made again from its refreshed descriptor.</summary>
    public class ActivityPainterRefreshEvent : AbstractEvent
    {
        public ActivityPainterRefreshEvent(Activity processFlowNode)
        {
            ProcessFlowNode = processFlowNode;
        }

        public Activity ProcessFlowNode { get; private set; }
    }
}
