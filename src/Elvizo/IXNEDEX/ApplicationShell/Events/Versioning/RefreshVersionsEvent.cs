namespace Elvizo.IXNEDEX.ApplicationShell.Events.Versioning
{
	/// <summary>
	/// Asks for the version list of the flow in view to be read again.
	/// </summary>
	public class RefreshVersionsEvent : AbstractEvent
	{
	}
}
