namespace Elvizo.IXNEDEX.ApplicationShell.Events
{
	/// <summary>
	/// Asks the parts of the program to refresh what they show from the server.
	/// </summary>
	public class RefreshEvent : AbstractEvent
	{
	}
}
