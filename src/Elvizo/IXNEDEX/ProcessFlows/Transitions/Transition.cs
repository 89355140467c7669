using System;
using System.Collections.Generic;
using log4net;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Common.Applications.Editing.Events;
using Elvizo.IXNEDEX.Flows.FlowEvents.Framework;
using Elvizo.IXNEDEX.Managers.Views;
using Elvizo.IXNEDEX.ProcessFlows.Activities;
using IEventMediator =
	Elvizo.IXNEDEX.ApplicationShell.Events.Framework.IEventMediator;

namespace Elvizo.IXNEDEX.ProcessFlows.Transitions
{
	/// <summary>
	/// Represents a transition, between two activities
	/// </summary>
	public class Transition : IProcessFlowLink, IProcessFlowObject, IViewable
	{
		#region fields
		/// <summary>
		/// From Activity
		/// </summary>
		private Activity fromActivity;

		/// <summary>
		/// To Activity
		/// </summary>
		private Activity toActivity;

		/// <summary>
		/// Metadata associated with this condition
		/// </summary>
		private ITransitionMetadata metadata;

		/// <summary>
		/// Event mediator that handles all application level events
		/// </summary>
		private IEventMediator eventMediator;

		/// <summary>
		/// Event helper
		/// </summary>
		private FlowEventHelper flowEventHelper;
		#endregion fields

		#region construction and destruction
		/// <summary>
		/// Contructor
		/// </summary>
		/// <param name="transitionMetadata">The transition metadata to construct with</param>
		public Transition(ITransitionMetadata transitionMetadata)
		{
			if (transitionMetadata == null)
			{
				throw new ArgumentNullException("transitionMetadata");
			}

			metadata = transitionMetadata;

			// The helper must exist before FlowEventMediator is used, since both accessors go
			// through it.
			InititializeEventSubscriptions();
		}		
		#endregion construction and destruction

		#region IProcessFlowLink Members
		/// <summary>
		/// Called when the view wants to show a view
		/// </summary>
		public void ShowView()
		{
			if (eventMediator != null)
			{
				// Without an application mediator the request to show the view is silently
				// dropped.
				eventMediator.FireEvent(new ShowNodeViewEvent(this));
			}
		}

		/// <summary>
		/// The metadata for this transition
		/// </summary>
		public ITransitionMetadata Metadata
		{
			get
			{
				return metadata;
			}
		}
		#endregion IProcessFlowLink Members

		#region IViewable Members

		/// <summary>
		/// Get the model
		/// </summary>
		Managers.Models.IModel IViewable.Model
		{
			get
			{
				return metadata.TransitionModel;
			}
		}
		
		/// <summary>
		/// Get the view
		/// </summary>
		IView IViewable.View
		{
			get
			{
				return metadata.TransitionView;
			}
		}

		/// <summary>
		/// Get/Set the label
		/// </summary>
		string IViewable.Name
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

		/// <summary>
		/// Get the id
		/// </summary>
		public string ID
		{
			get
			{
				return metadata.ID;
			}
		}

		/// <summary>
		/// Gets or sets the activity from which the link extends.
		/// </summary>
		public Activity FromActivity
		{
			get { return fromActivity; }
			set { fromActivity = value; }
		}

		/// <summary>
		/// Gets or sets the activity to which the link is heading.
		/// </summary>
		public Activity ToActivity
		{
			get { return toActivity; }
			set { toActivity = value; }
		}

		/// <summary>
		/// Event mediator
		/// </summary>
		public IEventMediator EventMediator
		{
			get
			{
				return eventMediator;
			}
			set
			{
				eventMediator = value;
			}
		}

		/// <summary>
		/// gets or sets the flow event mediator
		/// </summary>
		public IFlowEventMediator FlowEventMediator
		{
			// After BeingRemoved sets the helper to null, reading or writing this property throws.
			get { return flowEventHelper.FlowEventMediator; }
			set { flowEventHelper.FlowEventMediator = value; }
		}
		#endregion
		
		#region private methods
		/// <summary>
		/// Subscribe to all interested events
		/// </summary>
		private void InititializeEventSubscriptions()
		{
			// Initialize the FlowEventHelper object with any clue messages
			// that this transition cares about.
			IFlowEventSubscription[] subscriptions = new IFlowEventSubscription[] { };
			// The subscription list is empty, so the helper currently reacts to no flow events.
			flowEventHelper = new FlowEventHelper(subscriptions);
		}
		#endregion private methods

		#region public methods
		/// <summary>
		/// Converts this transition condition to a string representation
		/// </summary>
		/// <returns>The string representation for this transition</returns>
		public override string ToString()
		{
			return string.Format("Transition <from activity: {0}\nto activity: {1}\nmetadata: <{2}> >",
								 fromActivity, toActivity, metadata);
		}

		/// <summary>
		/// The process flow object should regenerate its ID, letting the structure
		/// know to synchronize
		/// </summary>
		public void RegenerateID()
		{
			// The id lives in the metadata, so ID reflects the new value at once.
			metadata.RegenerateID();
		}

		/// <summary>
		/// Disconnects the transition from any activity it's connected to
		/// and releases its event helper.
		/// </summary>
		/// <returns>Always returns <code>null</code> because no other links need to be removed when a transition is removed.</returns>
		public List<IProcessFlowObject> BeingRemoved()
		{
			if (fromActivity != null)
			{
				// The transition unlinks itself from both ends so neither activity keeps a
				// reference to it.
				fromActivity.RemoveTransition(this);
			}
			if (toActivity != null)
			{
				toActivity.RemoveTransition(this);
			}

			// Dispose happens before the mediator is cleared; a second call to BeingRemoved throws
			// because the helper is then null.
			flowEventHelper.Dispose();
			flowEventHelper.FlowEventMediator = null;
			flowEventHelper = null;
			// done..
			return null;
		}
		#endregion public methods

		private static readonly ILog log = LogManager.GetLogger(typeof(Transition));
	}
}
