namespace Elvizo.IXNEDEX.ApplicationShell.Events.Framework
{
	/// <summary>
	/// An object that is handed the application's event mediator.
	/// </summary>
	public interface IEventSubscriber
	{
		IEventMediator EventMediator { get; set; }
	}
}
