namespace Elvizo.IXNEDEX.ApplicationShell.Events
{
	/// <summary>
	/// Fired when the main window has loaded, so that the parts waiting for it can join it.
	/// </summary>
	public class MainFormLoadEvent : AbstractEvent
	{
	}
}
