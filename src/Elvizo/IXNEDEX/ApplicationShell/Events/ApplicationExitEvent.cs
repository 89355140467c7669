namespace Elvizo.IXNEDEX.ApplicationShell.Events
{
	/// <summary>
	/// Fired when the main window is closing; a handler may veto the exit.
	/// </summary>
	public class ApplicationExitEvent : AbstractCancellableEvent
	{
	}
}
