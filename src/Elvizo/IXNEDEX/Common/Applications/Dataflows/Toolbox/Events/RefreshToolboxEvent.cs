/*
 * Declares an event type that carries no data, so it serves only as a signal identified by its
 * class.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Events
{
	public class RefreshToolboxEvent : AbstractEvent
	{
		public RefreshToolboxEvent()
		{
		}
	}
}
