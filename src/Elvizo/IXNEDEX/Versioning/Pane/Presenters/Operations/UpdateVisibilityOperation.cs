/*
 * Mirrors the visibility of the versions pane into the pane view model whenever a dock pane
 * changes or is initialized.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.DockPanes;

namespace Elvizo.IXNEDEX.Versioning.Pane.Presenters.Operations
{
    public class UpdateVisibilityOperation : PresenterOperation
    {
        public override void Subscribe()
        {
            SubscribeTo(typeof(DockPaneChangedEvent));
            SubscribeTo(typeof(DockPaneInitializedEvent));
        }

        public override bool CanExecute(IApplicationEvent appEvent)
        {
            return true;
        }

        public override void DoExecute(IApplicationEvent applicationEvent)
        {
            DockPaneEvent dockPaneEvent = applicationEvent as DockPaneEvent;
            // Events about other panes, without a pane, or not derived from DockPaneEvent leave
            // the view model untouched.
            if (dockPaneEvent != null && dockPaneEvent.DockPane != null && dockPaneEvent.DockPane is IVersionsPane)
            {
                viewModel.Visible = dockPaneEvent.DockPane.Visible;
            }
        }
    }
}
