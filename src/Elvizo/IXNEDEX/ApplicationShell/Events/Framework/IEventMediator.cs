/*
 * Declares the event hub: FireEvent publishes an application event, and handlers are subscribed or
 * unsubscribed by event type and handler, one at a time or as subscription objects.
 */
using System;

namespace Elvizo.IXNEDEX.ApplicationShell.Events.Framework
{
	public interface IEventMediator
	{
		void FireEvent(IApplicationEvent applicationEvent);

		void Subscribe(Type eventType, EventFiredHandler eventFiredHandler);

		void Subscribe(IEventSubscription subscription);

		void Subscribe(IEventSubscription[] subscriptions);

		void Unsubscribe(Type eventType, EventFiredHandler eventFiredHandler);

		void Unsubscribe(IEventSubscription subscription);

		void Unsubscribe(IEventSubscription[] subscriptions);
	}
}
