using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

namespace Elvizo.IXNEDEX.ApplicationShell.Events
{
	/// <summary>
	/// Base of the application events that a handler can veto.
	/// </summary>
	public abstract class AbstractCancellableEvent : AbstractEvent, ICancellableEvent
	{
		public bool Cancel { get; set; }
	}
}
