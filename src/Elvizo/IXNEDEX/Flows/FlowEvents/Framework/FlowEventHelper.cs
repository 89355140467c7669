using System;
using Elvizo.IXNEDEX.Flows.FlowEvents.Framework;

namespace Elvizo.IXNEDEX.Flows.FlowEvents.Framework
{
	/// <summary>
	/// Flow event helper in Flows component. 
	/// </summary>
	public class FlowEventHelper : IDisposable
	{
		/// <summary> 
		/// Stores the attached Event Subscriptions.
		/// </summary>
		private IFlowEventSubscription[] eventSubscriptions;

		/// <summary>
		/// Stores the attached flow event mediator.
		/// </summary>
		private IFlowEventMediator eventMediator;

		/// <summary>
		/// Construction with list of event subscriptions. 
		/// </summary>
		/// <param name="flowEventSubscriptions">Flow event subscriptions.</param>
		public FlowEventHelper(IFlowEventSubscription[] flowEventSubscriptions)
		{
			// A null array is refused here so the mediator's Subscribe and Unsubscribe calls never
			// receive null.
			if (flowEventSubscriptions == null)
			{
				throw new ArgumentNullException("flowEventSubscriptions");
			}
			eventSubscriptions = flowEventSubscriptions;
		}

		/// <summary>
		/// Property to assign / unassign event mediators.
		/// </summary>
		public IFlowEventMediator FlowEventMediator
		{
			get
			{
				return this.eventMediator;
			}

			set
			{
				// Setting null only detaches from the current mediator; setting the same mediator
				// again removes and re-adds every handler.
				SubscribeEvents(value);
			}
		}

		/// <summary>
		/// Moves the event subscriptions from the current mediator to the given one.
		/// </summary>
		/// <param name="value">Mediator to subscribe the events at.</param>
		private void SubscribeEvents(IFlowEventMediator value)
		{
			if (eventMediator != null)
			{
				// Unsubscribing first keeps a handler from staying registered at an old mediator
				// after a switch.
				eventMediator.Unsubscribe(eventSubscriptions);
			}
			eventMediator = value;
			if (eventMediator != null)
			{
				eventMediator.Subscribe(eventSubscriptions);
			}
		}

		/// <summary>
		/// Fires an event.
		/// </summary>
		/// <param name="flowEvent">Flow event to fire.</param>
		public void FireEvent(IFlowEvent flowEvent)
		{
			// With no mediator attached the event is dropped silently.
			if (eventMediator != null)
			{
				eventMediator.FireEvent(flowEvent);
			}
		}

		/// <summary>
		/// Resources cleanup done when this object disposes.
		/// </summary>
		public void Dispose()
		{
			// Dispose leaves the mediator field set, so a later FireEvent still reaches the
			// mediator.
			if (eventMediator != null && eventSubscriptions != null)
			{
				eventMediator.Unsubscribe(eventSubscriptions);
			}
		}
	}
}
