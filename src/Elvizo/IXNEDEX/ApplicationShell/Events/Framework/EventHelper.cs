using System;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

namespace Elvizo.IXNEDEX.ApplicationShell.Events.Framework
{
	/// <summary>
	/// Application event helper. 
	/// </summary>
	public class EventHelper : IDisposable
	{
		/// <summary> 
		/// Stores the attached Event Subscriptions.
		/// </summary>
		private IEventSubscription[] eventSubscriptions;

		/// <summary>
		/// Stores the attached application event mediator.
		/// </summary>
		private IEventMediator eventMediator;

		/// <summary>
		/// Construction with list of event subscriptions. 
		/// </summary>
		/// <param name="applicationEventSubscriptions">Application event subscriptions.</param>
		public EventHelper(IEventSubscription[] applicationEventSubscriptions)
		{
			// A null array is refused here so the mediator's Subscribe and Unsubscribe calls never
			// receive null.
			if (applicationEventSubscriptions == null)
			{
				throw new ArgumentNullException("applicationEventSubscriptions");
			}
			eventSubscriptions = applicationEventSubscriptions;
		}

		/// <summary>
		/// Property to assign / unassign event mediators.
		/// </summary>
		public IEventMediator EventMediator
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
		private void SubscribeEvents(IEventMediator value)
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
		/// <param name="applicationEvent">Application event to fire.</param>
		public void FireEvent(IApplicationEvent applicationEvent)
		{
			// With no mediator attached the event is dropped silently.
			if (eventMediator != null)
			{
				eventMediator.FireEvent(applicationEvent);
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
