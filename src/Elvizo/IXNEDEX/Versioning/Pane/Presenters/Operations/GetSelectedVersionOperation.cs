/*
 * Answers a GetSelectedVersionEvent with the pane's selected version, whether or not the pane is
 * visible.
 */
namespace Elvizo.IXNEDEX.Versioning.Pane.Presenters.Operations
{
    using ApplicationShell.Events.Framework;
    using Common.Applications.Editing.Events.Versioning;

    /// <summary>
    /// Represents the presenter operation for getting the selected version
    /// </summary>
    public class GetSelectedVersionOperation : PresenterOperation
    {
        public override void Subscribe()
        {
            SubscribeTo(typeof(GetSelectedVersionEvent));
        }

        public override bool CanExecute(IApplicationEvent appEvent)
        {
            return true;
        }

        public override void DoExecute(IApplicationEvent applicationEvent)
        {
            var appEvent = (GetSelectedVersionEvent)applicationEvent;
            var selectedVersion = viewModel.SelectedVersion;
            // Unlike the editing-context query, this always overwrites the event's Version,
            // setting null when nothing or only the working copy is selected.
            appEvent.Version = (selectedVersion != null && !selectedVersion.IsWorkingCopy) ? selectedVersion : null;
        }
    }
}
