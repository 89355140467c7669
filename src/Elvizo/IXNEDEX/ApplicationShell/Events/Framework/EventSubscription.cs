using System;

namespace Elvizo.IXNEDEX.ApplicationShell.Events.Framework
{
	/// <summary>
	/// Ties a handler to the exact event type it is fired for.
	/// </summary>
	public class EventSubscription : IEventSubscription
	{
		protected Type eventType;

		protected EventFiredHandler eventFiredHandler;

		public Type EventType
		{
			get { return eventType; }
		}

		public EventFiredHandler EventFiredHandler
		{
			get { return eventFiredHandler; }
		}

		public EventSubscription(Type type, EventFiredHandler handler)
		{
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
