namespace Elvizo.IXNEDEX.ApplicationShell.Events.Framework
{
	/// <summary>
	/// Marker of the events that travel on the application's event mediator.
	/// </summary>
	public interface IApplicationEvent
	{
	}
}
