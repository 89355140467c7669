using System;

namespace Elvizo.IXNEDEX.Flows.FlowEvents.Framework
{
	/// <summary>
	/// An event mediator delivers events to event subscribers.
	/// </summary>
	public interface IFlowEventMediator
	{
		/// <summary>
		/// Fires an event.
		/// </summary>
		/// <param name="flowEvent">Flow event to fire.</param>
		void FireEvent(IFlowEvent flowEvent);

		/// <summary>
		/// Subscribes a handler for an event type.
		/// </summary>
		void Subscribe(Type eventType, FlowEventFiredHandler eventFiredHandler);

		/// <summary>
		/// Subscribes a flow event subscription.
		/// </summary>
		void Subscribe(IFlowEventSubscription subscription);
		
		/// <summary>
		/// Subscribes an array of event subscriptions. 
		/// </summary>
		/// <param name="subscriptions">Subscriptions to subscribe.</param>
		void Subscribe(IFlowEventSubscription[] subscriptions);

		/// <summary>
		/// Unsubscribe a handler for an event type.
		/// </summary>
		void Unsubscribe(Type eventType, FlowEventFiredHandler eventFiredHandler);

		/// <summary>
		/// Unsubscribes a flow event subscription.
		/// </summary>
		void Unsubscribe(IFlowEventSubscription subscription);
		
		/// <summary>
		/// Unsubscribes an array of event subscriptions. 
		/// </summary>
		/// <param name="subscriptions">Subscriptions to unsubscribe.</param>
		void Unsubscribe(IFlowEventSubscription[] subscriptions);		
	}
}
