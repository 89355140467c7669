/*
 * An AbstractEvent carrying an untyped ArrayList of flows, set at construction and returned as the
 * same reference, so sender and handlers share one list.
 */
using System.Collections;
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Events
{
    public class UnexposedDependentFlowsEvent : AbstractEvent
    {
        private ArrayList unexposedDependentFlows;

        public ArrayList UnexposedDependentFlows
        {
            get { return unexposedDependentFlows; }
        }

        public UnexposedDependentFlowsEvent(ArrayList unexposedFlows)
            : base()
        {
            unexposedDependentFlows = unexposedFlows;
        }
    }
}
