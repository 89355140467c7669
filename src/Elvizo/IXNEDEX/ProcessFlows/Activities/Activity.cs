/*
 * Represents one node of a process flow whose label, ID, model, view and painter all live in a
 * single ActivityMetadata object, which the properties read and write. The constructor links the
 * model back to this node and builds the input and output transition lists. It copies an
 * unconfigured-stage cue from the painter when the painter is a StatusPainter, then creates two
 * event helpers: one only fires application events, and the other answers
 * CheckActivityVariableUsageEvent. Refresh swaps in updated ActivityInfo from a map, then fires
 * painter and view refresh events. BeingRemoved hands back the attached transitions and tears down
 * the flow event helper.
 */
namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Common.Applications.Editing.Events;
	using ApplicationShell.Events;
	using ApplicationShell.Events.Framework;
	using Events;
	using Flows.FlowEvents;
	using Flows.FlowEvents.Framework;
    using Managers.Painters;
    using Managers.Views;
    using Properties;
    using Transitions;
    using WrapperView.VariableControlUI;

    public class Activity : IProcessFlowNode, IViewable
    {
        /// <summary>
        /// Holds this node's state; it is assigned only in the constructor, and Model, View,
        /// ActivityPainter, Name and ID all pass through to it.
        /// </summary>
        private ActivityMetadata metadata;

        public Managers.Models.IModel Model
        {
			get { return metadata.ActivityWrapperModel; }
        }

        public IView View
        {
			get { return metadata.ActivityWrapperView; }
        }

        public IPainter ActivityPainter
        {
			get { return metadata.ActivityPainter; }
        }

        /// <summary>
        /// Reads and writes the metadata Label, so renaming an activity changes what ToString
        /// prints for the metadata.
        /// </summary>
        public string Name
        {
            get
            {
				return metadata.Label;
            }
            set
            {
                metadata.Label = value;
            }
        }

        public string ID
        {
            get { return metadata.ID; }
        }

        private InputTransitions inputTransitions;
        public InputTransitions InputTransitions
        {
            get { return inputTransitions; }
        }

        private OutputTransitions outputTransitions;
        public OutputTransitions OutputTransitions
        {
            get { return outputTransitions; }
        }

        public ActivityMetadata Metadata
        {
            get { return metadata; }
        }

        /// <summary>
        /// Set once in the constructor; ActivityUnConfig is filled only when the painter is a
        /// StatusPainter.
        /// </summary>
        public ActivityVisualCue VisualCue
        {
            get; private set;
        }

        /// <summary>
        /// Join and split types are kept on the activity itself, not in the metadata;
        /// ActivityFactory fills them from a definition.
        /// </summary>
        private BranchType joinType;
        public BranchType JoinType
        {
            get
            {
                return joinType;
            }
            set
            {
                joinType = value;
            }
        }

        private BranchType splitType;
        public BranchType SplitType
        {
            get
            {
                return splitType;
            }
            set
            {
                splitType = value;
            }
        }

		#region Event Handling
		/// <summary>
		/// Created in the constructor with no subscriptions, so it is used only for firing events
		/// such as ShowNodeViewEvent and the refresh events.
		/// </summary>
		private EventHelper eventHelper;
		public IEventMediator EventMediator
		{
			get
			{
				return eventHelper.EventMediator;
			}
			set
			{
			    eventHelper.EventMediator = value;
			}
		}

		private FlowEventHelper flowEventHelper;
		public IFlowEventMediator FlowEventMediator
		{
		    get
		    {
		        return flowEventHelper.FlowEventMediator;
		    }
		    set
		    {
				SetFlowEventMediator(value);
		    }
		}

		/// <summary>
		/// Passes the same mediator to the helper, which receives the subscribed flow events, and
		/// to the metadata.
		/// </summary>
		private void SetFlowEventMediator(IFlowEventMediator value)
		{
			flowEventHelper.FlowEventMediator = value;
			metadata.FlowEventMediator = value;
		}

		#endregion

        public Activity() : this(new ActivityMetadata())
        {
        }

        /// <summary>
        /// Metadata is stored before anything else because ActivityPainter and the model wiring
        /// read it. The event helpers are created last, so the EventMediator setter works as soon
        /// as the constructor returns, as ActivityFactory needs.
        /// </summary>
        public Activity(ActivityMetadata activityMetadata)
        {
            if (activityMetadata == null)
            {
                throw new ArgumentNullException("activityMetadata");
            }

            metadata = activityMetadata;
            if (metadata.ActivityWrapperModel != null)
            {
                // Gives the model a way back to this activity; skipped when the metadata carries
                // no model.
                metadata.ActivityWrapperModel.ActivityBrowser = new ActivityBrowserImpl(this);
            }

            inputTransitions = new InputTransitions(this);
            outputTransitions = new OutputTransitions(this);
            
            VisualCue = new ActivityVisualCue();
            // A painter of any other type leaves the cue's ActivityUnConfig at whatever a new
            // ActivityVisualCue holds.
            StatusPainter painter = ActivityPainter as StatusPainter;
            if (painter != null)
            {
                VisualCue.ActivityUnConfig = painter.StageUnConfig;
            }

			InitializeEventSubscriptions();
			InitializeFlowEventSubscriptions();
		}

		private void InitializeEventSubscriptions()
		{
			IEventSubscription[] eventSubscriptions = new IEventSubscription[]
				{
				};

			eventHelper = new EventHelper(eventSubscriptions);
		}

		private void InitializeFlowEventSubscriptions()
		{
			// Routes CheckActivityVariableUsageEvent to OnCheckVariableUsage once a flow event
			// mediator is assigned.
			IFlowEventSubscription[] flowEventSubscriptions = new IFlowEventSubscription[]
				{
					new FlowEventSubscription(typeof(CheckActivityVariableUsageEvent), OnCheckVariableUsage),
				};

			flowEventHelper = new FlowEventHelper(flowEventSubscriptions);
		}

        public override string ToString()
        {
            return string.Format("Activity <join type: {0}\nactivity metadata: {1}\nsplit type: {2}>",
                     joinType, metadata, splitType);
        }

		/// <summary>
		/// Skips firing while eventHelper is not yet created; subclasses may override it.
		/// </summary>
		protected virtual void FireEvent(IApplicationEvent applicationEvent)
		{
			if (eventHelper != null)
			{
				eventHelper.FireEvent(applicationEvent);
			}
		}

        public void ShowView()
        {
            FireEvent(new ShowNodeViewEvent(this));
        }

        public void RegenerateID()
        {
            metadata.RegenerateID();
        }

        /// <summary>
        /// Returns output transitions first, then input transitions, so the caller can remove them
        /// along with the node. A transition found in both lists appears twice.
        /// </summary>
        public List<IProcessFlowObject> BeingRemoved()
        {
            var pfoList = new List<IProcessFlowObject>();

            if (outputTransitions != null)
            {
                foreach (Transition otran in outputTransitions)
                {
                    pfoList.Add(otran);
                }
            }

            if (inputTransitions != null)
            {
                foreach (Transition itran in inputTransitions)
                {
                    pfoList.Add(itran);
                }
            }

            // Disposes the helper and clears its mediator. This leaves flowEventHelper null, and
            // nothing in this class creates it again.
            flowEventHelper.Dispose();
            flowEventHelper.FlowEventMediator = null;
            flowEventHelper = null;

            return pfoList;
        }

        /// <summary>
        /// Removes the given transition from the Input or the Output transition list.
        /// Throws an InvalidOperationException if the transition does not exist.
        /// </summary>
        public void RemoveTransition(Transition transition)
        {
            if (transition == null)
            {
                throw new ArgumentNullException("transition");
            }

            // The output list is checked first, and only one list is changed. A transition in
            // neither list throws, not just null input.
            if (outputTransitions.Contains(transition))
            {
                outputTransitions.Remove(transition);
            }
            else if (inputTransitions.Contains(transition))
            {
                inputTransitions.Remove(transition);
            }
            else
            {
                throw new InvalidOperationException(Resources.TransitionRemoveErrMsg);
            }
        }

        /// <summary>
        /// With a map, the activity's info is replaced by the entry of the same name, and the model
        /// is refreshed. With a null map, only the painter and view refresh events fire. For
        /// example, info named "A" that is missing from the map gets a dummy with an empty
        /// descriptor of the old name and type and the "error" stage item.
        /// </summary>
        public void Refresh( ActivityInfoMap infoMap )
        {
            if (infoMap != null)
            {
	        	ActivityInfo info = metadata.ActivityInfo;

		        if (info != null)
		        {
			        ActivityInfo updatedInfo = infoMap.Get(info.Name);

			        // If this activity wasn't found (one that was an empty, unknown activity, for instance),
			        // then we'll construct a new dummy ActivityInfo instance.
			        if (updatedInfo == null)
			        {
				        updatedInfo = new ActivityInfo(new EmptyActivityDescriptor(info.Descriptor.Name, info.Descriptor.Type), infoMap.StageItemRetriever.GetStageItems().FindByName("error"));
				        ((IDictionary)infoMap).Add(updatedInfo.Name, updatedInfo);
			        }

			        metadata.ActivityInfo = updatedInfo;
		        }
	        
				// Runs whenever a map is given, even if the metadata has no ActivityInfo.
				metadata.ActivityWrapperModel.Refresh(metadata.ActivityInfo);
			}

            // The painter refresh is fired before the view refresh. Both are skipped when
            // ActivityInfo is null, and both call eventHelper directly rather than the virtual
            // FireEvent.
            RefreshPainter();
	        RefreshView();
        }

	    private void RefreshView()
	    {
			if (metadata.ActivityInfo != null)
			{
				eventHelper.FireEvent(new ActivityViewChangedEvent(this));
			}
	    }

	    private void RefreshPainter()
	    {
			if (metadata.ActivityInfo != null)
			{
				eventHelper.FireEvent(new ActivityPainterRefreshEvent(this));
			}
	    }

		#region Flow Event Handling

		/// <summary>
		/// Adds this activity to the event if any of its variables targets the queried variable
		/// through an UpstreamReferenceTarget. The break keeps the activity from being added more
		/// than once.
		/// </summary>
		private void OnCheckVariableUsage(IFlowEvent flowEvent)
		{
			var checkEvent = flowEvent as CheckActivityVariableUsageEvent;

            if (metadata.ActivityWrapperModel != null)
            {
                foreach (IActivityVariable av in metadata.ActivityWrapperModel.ActivityVariables)
                {
                    var target = av.Target as WrapperView.Targets.UpstreamReferenceTarget;
                    if (target != null && target.ActivityVariable == checkEvent.ActivityVariable)
                    {
                        checkEvent.Add(this);
                        break;
                    }
                }
            }
		}

		#endregion		
    }
}
