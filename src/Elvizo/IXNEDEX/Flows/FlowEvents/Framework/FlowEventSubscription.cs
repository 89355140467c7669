using System;

namespace Elvizo.IXNEDEX.Flows.FlowEvents.Framework
{
	/// <summary>
	/// Flow event subscription info. 
	/// </summary>
	public class FlowEventSubscription : IFlowEventSubscription
	{
		/// <summary>
		/// Event type.
		/// </summary>
		protected Type eventType;

		/// <summary>
		/// Event fired handler.
		/// </summary>
		protected FlowEventFiredHandler eventFiredHandler;

		/// <summary>
		/// Read-only event type.
		/// </summary>
		public Type EventType
		{
			get { return eventType; }
		}

		/// <summary>
		/// Read-only event fired handler.
		/// </summary>
		public FlowEventFiredHandler FlowEventFiredHandler
		{
			get { return eventFiredHandler; }
		}

		/// <summary>
		/// Construction with specific event subscription parameters. 
		/// </summary>
		/// <param name="type">Event type.</param>
		/// <param name="handler">Event fired handler.</param>
		public FlowEventSubscription(Type type, FlowEventFiredHandler handler)
		{
			// Both values are checked here so the mediator never receives a subscription with a
			// null type or handler.
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}
			if (handler == null)
			{
				throw new ArgumentNullException("handler");
			}
			eventType = type;
			eventFiredHandler = handler;
		}
	}
}
