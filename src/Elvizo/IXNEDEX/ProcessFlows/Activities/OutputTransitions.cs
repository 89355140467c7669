/*
 * A plain list of the transitions for the activity given at construction; that activity can't be
 * replaced, and adding or removing items has no side effects.
 */
using System.Collections.ObjectModel;
using Elvizo.IXNEDEX.ProcessFlows.Transitions;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
    /// <summary>The transitions starting from an activity.</summary>
    public class OutputTransitions : Collection<Transition>
    {
        public OutputTransitions(Activity activity)
        {
            Activity = activity;
        }

        public Activity Activity { get; private set; }
    }
}
