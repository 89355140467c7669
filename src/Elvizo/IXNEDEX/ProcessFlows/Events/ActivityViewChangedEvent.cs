using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ProcessFlows.Activities;

namespace Elvizo.IXNEDEX.ProcessFlows.Events
{
    /// <summary>Asks for the activity's model and view to be made again, now that its descriptor may be installed.</summary>
    public class ActivityViewChangedEvent : AbstractEvent
    {
        public ActivityViewChangedEvent(Activity processFlowNode)
        {
            ProcessFlowNode = processFlowNode;
        }

        public Activity ProcessFlowNode { get; private set; }
    }
}
