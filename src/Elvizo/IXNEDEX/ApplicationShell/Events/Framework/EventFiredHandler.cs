namespace Elvizo.IXNEDEX.ApplicationShell.Events.Framework
{
	/// <summary>
	/// Application event fired handler.
	/// </summary>
	public delegate void EventFiredHandler(IApplicationEvent applicationEvent);
}
