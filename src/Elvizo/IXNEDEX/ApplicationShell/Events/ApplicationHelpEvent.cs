namespace Elvizo.IXNEDEX.ApplicationShell.Events
{
	/// <summary>
	/// Fired when the user asks the main window for help.
	/// </summary>
	public class ApplicationHelpEvent : AbstractEvent
	{
	}
}
