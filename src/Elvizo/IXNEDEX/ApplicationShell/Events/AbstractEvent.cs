using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

namespace Elvizo.IXNEDEX.ApplicationShell.Events
{
	/// <summary>
	/// Base of the application events.
	/// </summary>
	public abstract class AbstractEvent : IApplicationEvent
	{
	}
}
