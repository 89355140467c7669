/*
 * Handles DeleteVersionEvent for the version selected in the pane. An exposed version is refused
 * with a warning; otherwise the user must confirm, and then the version is removed through the
 * version manager. The three checks short-circuit in order, so no confirmation appears after a
 * refusal and nothing is removed without a Yes. A failed removal is logged and shown as an error,
 * and the list is left unchanged.
 */
namespace Elvizo.IXNEDEX.Versioning.Pane.Presenters.Operations
{
    using System;
    using ApplicationShell.Events.Framework;
    using CM;
    using log4net;
    using ViewModels;
    using SAL.Services;

    /// <summary>
    /// Represents the presenter operation for deleting a version
    /// </summary>
    public class DeleteVersionOperation : PresenterOperation
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DeleteVersionOperation));

        private readonly IVersionManager versionManager;

        public DeleteVersionOperation(IVersionManager versionManager)
        {
            this.versionManager = versionManager;
        }

        public override void Subscribe()
        {
            SubscribeTo(typeof(Versioning.Events.DeleteVersionEvent));
        }

        public override void DoExecute(IApplicationEvent applicationEvent)
        {
            // Captured before the dialogs run, because selection is moved off this entry before it
            // is removed from the list.
            var selected = viewModel.SelectedVersion;
            if (IsDeleteValid() && IsDeleteConfirmed() && DeleteVersion(selected.VersionId))
            {
                var selectedIndex = viewModel.Versions.IndexOf(selected);
                // Selection moves to the next entry, or to the previous one when the deleted entry
                // is last; for example, deleting index 3 of a 4-entry list selects index 2, while
                // deleting index 1 selects index 2.
                viewModel.SelectedVersion = (selectedIndex == viewModel.Versions.Count - 1)
                    ? viewModel.Versions[selectedIndex - 1]
                    : viewModel.Versions[selectedIndex + 1];

                viewModel.Versions.Remove(selected);
            }
        }

        private bool IsDeleteValid()
        {
            if (viewModel.SelectedVersion.IsExposed)
            {
                view.ShowMessageBox(
                    Properties.Resources.DeleteExposedVersionDialogText,
                    Properties.Resources.DeleteExposedVersionDialogCaption,
                    MessageButtons.OK,
                    MessageIcon.Exclamation);

                return false;
            }

            return true;
        }

        private bool IsDeleteConfirmed()
        {
            // Button2 makes No the default answer, so accepting the dialog without choosing does
            // not delete.
            return view.ShowMessageBox(
                Properties.Resources.DeleteVersionDialogText,
                Properties.Resources.DeleteVersionDialogCaption,
                MessageButtons.YesNo,
                MessageIcon.Question,
                MessageDefaultButton.Button2) == MessageResult.Yes;
        }

        private bool DeleteVersion(string versionId)
        {
            try
            {
                view.Cursor = System.Windows.Input.Cursors.Wait;
                versionManager.Remove(versionId);
            }
            catch (Exception ex)
            {
                log.Error("Could not delete the specified version", ex);
                view.ShowError(Properties.Resources.DeleteVersionError, ex);
                return false;
            }
            finally
            {
                // Runs in finally, so the wait cursor is cleared both when removal succeeds and
                // when it throws.
                view.Cursor = null;
            }

            return true;
        }
    }
}
