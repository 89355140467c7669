/*
 * Base for events that carry an IDockPane. The constructor rejects a null pane, so DockPane is
 * never null, and only this class can set it.
 */
using System;
using Infragistics.Win.UltraWinDock;

using Elvizo.IXNEDEX.ApplicationShell.Docking;

namespace Elvizo.IXNEDEX.ApplicationShell.Events
{
	/// <summary>
	/// Summary description for DockPaneEvent.
	/// </summary>
	public abstract class DockPaneEvent : AbstractEvent
	{
		protected DockPaneEvent(IDockPane pane)
		{
			if (pane == null)
			{
				throw new ArgumentNullException("pane");
			}

			DockPane = pane;
		}

		public IDockPane DockPane { get; private set; }
	}
}
