using System;
using System.Collections.Generic;
using log4net;

namespace Elvizo.IXNEDEX.ApplicationShell.Events.Framework
{
	/// <summary>
	/// The application's event mediator: hands each fired event to the handlers subscribed for
	/// its exact type, synchronously and in subscription order, so a cancellable event carries
	/// the handlers' veto back to the firing code.
	/// </summary>
	public class EventMediator : IEventMediator
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(EventMediator));

		private readonly Dictionary<Type, List<EventFiredHandler>> subscriptions = new Dictionary<Type, List<EventFiredHandler>>();

		public void FireEvent(IApplicationEvent applicationEvent)
		{
			List<EventFiredHandler> handlers;
			if (!subscriptions.TryGetValue(applicationEvent.GetType(), out handlers))
			{
				return;
			}
			log.DebugFormat("Event firing: {0}", applicationEvent);
			// A copy, so a handler may subscribe or unsubscribe while the event is handed round.
			foreach (EventFiredHandler handler in handlers.ToArray())
			{
				try
				{
					handler(applicationEvent);
				}
				catch (Exception e)
				{
					log.ErrorFormat("Event handler {0} in type {1} threw exception: {2}", handler.Method.Name, handler.Method.ReflectedType, e);
				}
			}
		}

		public void Subscribe(Type eventType, EventFiredHandler eventFiredHandler)
		{
			if (eventType == null)
			{
				throw new ArgumentNullException("eventType");
			}
			if (eventFiredHandler == null)
			{
				throw new ArgumentNullException("eventFiredHandler");
			}
			List<EventFiredHandler> handlers;
			if (!subscriptions.TryGetValue(eventType, out handlers))
			{
				subscriptions[eventType] = handlers = new List<EventFiredHandler>();
			}
			handlers.Add(eventFiredHandler);
		}

		public void Subscribe(IEventSubscription subscription)
		{
			Subscribe(subscription.EventType, subscription.EventFiredHandler);
		}

		public void Subscribe(IEventSubscription[] subscriptions)
		{
			Array.ForEach(subscriptions, Subscribe);
		}

		public void Unsubscribe(Type eventType, EventFiredHandler eventFiredHandler)
		{
			List<EventFiredHandler> handlers;
			if (subscriptions.TryGetValue(eventType, out handlers))
			{
				handlers.Remove(eventFiredHandler);
			}
		}

		public void Unsubscribe(IEventSubscription subscription)
		{
			Unsubscribe(subscription.EventType, subscription.EventFiredHandler);
		}

		public void Unsubscribe(IEventSubscription[] subscriptions)
		{
			Array.ForEach(subscriptions, Unsubscribe);
		}
	}
}
