using Elvizo.IXNEDEX.Flows.FlowEvents.Framework;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;

namespace Elvizo.IXNEDEX.ProcessFlows.Events
{
    /// <summary>Tells the activities of the flow that a variable was removed, so that references to it are dropped.</summary>
    public class ActivityVariableRemovedEvent : IFlowEvent
    {
        public ActivityVariableRemovedEvent(IActivityVariable activityVariable)
        {
            ActivityVariable = activityVariable;
        }

        public IActivityVariable ActivityVariable { get; private set; }
    }
}
