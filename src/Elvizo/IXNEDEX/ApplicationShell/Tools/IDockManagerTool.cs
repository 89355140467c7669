/*
 * Contract that links an object to a DockManager, to a dock pane and to that pane's key, all of
 * them settable.
 */
using Elvizo.IXNEDEX.Controls;
using Elvizo.IXNEDEX.ApplicationShell.Docking;

namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
    public interface IDockManagerTool
	{
		DockManager DockManager
		{
			get;
			set;
		}

		IDockPane DockPane
		{
			get;
			set;
		}

		string DockPaneKey
		{
			get;
			set;
		}
	}
}
