/*
 * Collects the activities that refer to one variable: the event goes through the flow, each
 * activity that uses the variable calls Add on it, and the sender then reads Activities.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Elvizo.IXNEDEX.Flows.FlowEvents.Framework;
using Elvizo.IXNEDEX.ProcessFlows.Activities;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;

namespace Elvizo.IXNEDEX.ProcessFlows.Events
{
    /// <summary>Asks the activities of the flow which of them refer to the variable; each that does adds itself.</summary>
    public class CheckActivityVariableUsageEvent : IFlowEvent
    {
        private readonly List<Activity> activities = new List<Activity>();

        public CheckActivityVariableUsageEvent(IActivityVariable activityVariable)
        {
            ActivityVariable = activityVariable;
        }

        public IActivityVariable ActivityVariable { get; private set; }

        public ReadOnlyCollection<Activity> Activities
        {
            // A read-only view over the live list, so activities added later still show in it.
            get { return activities.AsReadOnly(); }
        }

        public void Add(Activity activity)
        {
            activities.Add(activity);
        }
    }
}
