namespace Elvizo.IXNEDEX.ApplicationShell.Events.Framework
{
	/// <summary>
	/// An event that a handler can veto; the firing code reads Cancel after the fire.
	/// </summary>
	public interface ICancellableEvent : IApplicationEvent
	{
		bool Cancel { get; set; }
	}
}
