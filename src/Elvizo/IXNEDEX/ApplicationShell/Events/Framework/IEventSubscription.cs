/*
 * Pairs an event type with the handler that receives it.
 */
using System;

namespace Elvizo.IXNEDEX.ApplicationShell.Events.Framework
{
	public interface IEventSubscription
	{
		Type EventType { get; }

		EventFiredHandler EventFiredHandler { get; }
	}
}
