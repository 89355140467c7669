/*
 * Translates the links between activities and transitions, in both directions, between a
 * ProcessFlow structure and a ProcessFlowDefinition. ConvertToDefinition writes endpoint IDs into
 * transition definitions that already exist, matched by ID. It then writes each activity's
 * incoming and outgoing transition IDs into its join and split definitions. ConvertToProcessFlow
 * resolves each transition definition's endpoint IDs to Activity objects in the structure. It then
 * adds every structure transition ending or starting at an activity to that activity's input or
 * output list. This second step relies on the endpoints set by the first.
 */
namespace Elvizo.IXNEDEX.ProcessFlows.Conversion.Converters
{
    using System.Linq;
    using SAL.DataTypes;
    using log4net;
    using Properties;
    using Transitions;
    using Activities;

    public class LinkingConverter : IProcessFlowConverter
    {
	    private static readonly ILog log = LogManager.GetLogger(typeof (LinkingConverter));

        #region IProcessFlowConverter
        public void ConvertToDefinition(ProcessFlow processFlow, ProcessFlowDefinition definition)
        {
            log.DebugFormat("ConvertToDefinition");

            // When the definition has no transitions, neither endpoints nor join and split lists
            // are written.
            if (definition.Transitions != null)
            {
                foreach (IProcessFlowObject o in processFlow.Structure)
                {
	                var transition = o as Transition;

                    if (transition != null)
                    {
                        SetTransitionDefinitionFromToActivity(transition, definition);
                    }
                }

                SetJoinSplitDefinitions(processFlow, definition);
            }
        }

	    private void SetTransitionDefinitionFromToActivity( Transition transition, ProcessFlowDefinition definition )
	    {
			if (transition.FromActivity != null && transition.ToActivity != null)
			{
				// All three definitions are looked up by ID in the definition arrays, not taken
				// from the structure objects.
				TransitionDefinition transitionDefinition = FindTransitionDefinition(transition.ID, definition);
				ActivityDefinition fromActivity = FindActivityDefinition(transition.FromActivity.ID, definition);
				ActivityDefinition toActivity = FindActivityDefinition(transition.ToActivity.ID, definition);

				transitionDefinition.FromActivity = fromActivity.ID;
				transitionDefinition.ToActivity =	toActivity.ID;
			}
			else
			{
				// A transition missing either endpoint is only logged at debug level, and its
				// definition keeps whatever endpoints it had.
				log.DebugFormat("Found transition without endpoints: {0}", transition);                        
			}
	    }

	    /// <summary>
	    /// Linear scan that returns the first definition with a matching ID, or null when none
	    /// matches. Each transition therefore costs one pass over the transition definitions and
	    /// two passes over the activity definitions.
	    /// </summary>
	    private TransitionDefinition FindTransitionDefinition( string id, ProcessFlowDefinition definition )
	    {
			TransitionDefinition returnDefinition = null;
			foreach (TransitionDefinition transitionDefinition in definition.Transitions)
			{
				if (transitionDefinition.ID == id)
				{
					returnDefinition = transitionDefinition;
					break;
				}
			}
			return returnDefinition;
	    }

		private ActivityDefinition FindActivityDefinition( string id, ProcessFlowDefinition definition )
		{
			ActivityDefinition returnDefinition = null;
			foreach (ActivityDefinition activityDefinition in definition.Activities)
			{
				if (activityDefinition.ID == id)
				{
					returnDefinition = activityDefinition;
					break;
				}
			}
			return returnDefinition;			
		}

	    /// <summary>
	    /// Visits only the Activity objects in the structure; transitions are skipped here.
	    /// </summary>
	    private void SetJoinSplitDefinitions( ProcessFlow processFlow, ProcessFlowDefinition definition )
	    {
			foreach( IProcessFlowObject o in processFlow.Structure)
			{
				Activity activity = o as Activity;

				if (activity != null)
				{
					SetJoinDefinition(activity, definition);
					SetSplitDefinition(activity, definition);
				}
			}
	    }

		private void SetJoinDefinition( Activity activity, ProcessFlowDefinition definition)
		{
			var inputTransitions = activity.InputTransitions;
			// An activity with no input transitions leaves its Join.Transitions untouched.
			// Otherwise, input transitions T1 then T2 become the array {"T1","T2"}, in list order.
			if (inputTransitions != null && inputTransitions.Count > 0)
			{
				var activityDefinition = FindActivityDefinition(activity.ID, definition);
				var inputTransitionArray = new string[inputTransitions.Count];
				var index = 0;
				foreach (Transition itran in inputTransitions)
				{
					inputTransitionArray[index++] = itran.ID;
				}

				activityDefinition.Join.Transitions = inputTransitionArray;
			}
		}

		private void SetSplitDefinition( Activity activity, ProcessFlowDefinition definition )
		{
			var outputTransitions = activity.OutputTransitions;
			// Mirrors SetJoinDefinition for output transitions, writing into Split.Transitions.
			if (outputTransitions != null && outputTransitions.Count > 0)
			{
				var activityDefinition = FindActivityDefinition(activity.ID, definition);
				var outputTransitionArray = new string[outputTransitions.Count];
				var index = 0;
				foreach (Transition otran in outputTransitions)
				{
					outputTransitionArray[index++] = otran.ID;
				}

				activityDefinition.Split.Transitions = outputTransitionArray;
			}
		}

        /// <summary>
        /// Endpoints are resolved before the input and output lists are filled, because the list
        /// queries filter on each transition's ToActivity and FromActivity.
        /// </summary>
        public void ConvertToProcessFlow(ProcessFlow processFlow, ProcessFlowDefinition definition)
        {
            log.DebugFormat("ConvertToProcessFlow");

            IProcessFlowStructure structure = processFlow.Structure;

            if (definition.Transitions != null)
            {
                SetTransitionFromToActivity(structure, definition);
            }

            SetActivityInputOutputTransitions(structure, definition);
        }

        private void SetTransitionFromToActivity(IProcessFlowStructure structure, ProcessFlowDefinition definition)
        {
            foreach (TransitionDefinition td in definition.Transitions)
            {
                // An ID that is unknown, or that names something other than a Transition, is
                // logged as an error and skipped.
                Transition transition = structure.FindByID(td.ID) as Transition;

                if (transition != null)
                {
					if (td.FromActivity != null && td.ToActivity != null)
					{
						// An endpoint ID that names no Activity in the structure yields null from
						// the cast, and that null is assigned.
						Activity fromActivity = structure.FindByID( td.FromActivity) as Activity;
						Activity toActivity = structure.FindByID( td.ToActivity) as Activity;

						transition.FromActivity = fromActivity;
						transition.ToActivity = toActivity;
					}
					else
					{
						log.ErrorFormat( Resources.LinkingConverterNoEndPointErrMsg, transition);
					}
                }
                else
                {
                    log.ErrorFormat(Resources.LinkingConverterTransitionIdErrMsg, td.ID);
                }
            }
        }

        private void SetActivityInputOutputTransitions(IProcessFlowStructure structure, ProcessFlowDefinition definition)
        {
            // A null activity array is treated as empty.
            foreach (ActivityDefinition activityDefinition in definition.Activities ?? new ActivityDefinition[0])
            {
                SetActivityInputTransitions(structure, activityDefinition);
                SetActivityOutputTransitions(structure, activityDefinition);
            }
        }

        private void SetActivityInputTransitions(IProcessFlowStructure structure, ActivityDefinition activityDefinition)
        {
            var activity = structure.FindByID(activityDefinition.ID) as Activity;

            // A definition without a Join gets no input transitions from here, even if transitions
            // point at it.
            if (activityDefinition.Join == null)
            {
                return;
            }

            var activityId = activityDefinition.ID;
            // The Join's own transition ID list is not consulted. Every transition in the
            // structure whose ToActivity has this ID is added, found lazily when the foreach runs.
            var relatedTransitions = from t in structure.Transitions
                                     where t.ToActivity.ID == activityId
                                     select t;


            foreach (Transition t in relatedTransitions)
            {
                activity.InputTransitions.Add(t);
            }
        }

        private void SetActivityOutputTransitions(IProcessFlowStructure structure, ActivityDefinition activityDefinition)
        {
            var activity = structure.FindByID(activityDefinition.ID) as Activity;

            if (activityDefinition.Split == null)
            {
                return;
            }

            var activityId = activityDefinition.ID;
            // Same rule as the input side: every structure transition whose FromActivity has this
            // ID becomes an output transition, whatever Split lists.
            var relatedTransitions = from t in structure.Transitions
                                     where t.FromActivity.ID == activityId
                                     select t;

            foreach (Transition t in relatedTransitions)
            {
                activity.OutputTransitions.Add(t);
            }
        }
        #endregion

    }
}
