namespace Elvizo.IXNEDEX.ApplicationShell.Events
{
	/// <summary>
	/// Asks the main window to close, as File › Exit does.
	/// </summary>
	public class RequestExitEvent : AbstractEvent
	{
	}
}
