using Elvizo.IXNEDEX.ApplicationShell.Docking;

namespace Elvizo.IXNEDEX.ApplicationShell.Events
{
	/// <summary>
	/// Summary description for DockPaneInitializedEvent.
	/// </summary>
	public class DockPaneInitializedEvent : DockPaneEvent
	{
		public DockPaneInitializedEvent(IDockPane pane) : base(pane)
		{
		}
	}
}
