/*
 * Event that carries the dock pane whose state changed; DockWindowButton handles it to resync its
 * checked state and pane visibility.
 */
using Infragistics.Win.UltraWinDock;
using Elvizo.IXNEDEX.ApplicationShell.Docking;

namespace Elvizo.IXNEDEX.ApplicationShell.Events
{
    /// <summary>
    /// Summary description for DockPaneChangedEvent.
    /// </summary>
    public class DockPaneChangedEvent : DockPaneEvent
    {
        public DockPaneChangedEvent(IDockPane pane) : base(pane)
        {
        }
    }
}
