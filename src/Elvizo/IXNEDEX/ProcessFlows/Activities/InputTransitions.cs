/*
 * A plain list of the transitions for the activity given at construction; that activity can't be
 * replaced, and adding or removing items has no side effects.
 */
using System.Collections.ObjectModel;
using Elvizo.IXNEDEX.ProcessFlows.Transitions;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
    /// <summary>The transitions ending at an activity.</summary>
    public class InputTransitions : Collection<Transition>
    {
        public InputTransitions(Activity activity)
        {
            Activity = activity;
        }

        public Activity Activity { get; private set; }
    }
}
