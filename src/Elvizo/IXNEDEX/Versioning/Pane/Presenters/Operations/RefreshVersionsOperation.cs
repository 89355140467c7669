/*
 * Reloads the pane's version list on RefreshVersionsEvent or RefreshEvent, then restores the
 * previous selection if that version still exists. The list is cleared first, and history is
 * fetched only when both FlowId and FlowType are set; otherwise the list stays empty. Whenever a
 * flow is set, a working-copy entry goes at index 0.
 */
namespace Elvizo.IXNEDEX.Versioning.Pane.Presenters.Operations
{
    using System.Linq;
    using ApplicationShell.Events;
    using ApplicationShell.Events.Framework;
    using ApplicationShell.Events.Versioning;
    using ViewModels;
    using ViewModels.Factories;
    using SAL.Services;

    /// <summary>
    /// Represnts the presenter operation for refreshing the versions view-model
    /// </summary>
    public class RefreshVersionsOperation : PresenterOperation
    {
        private readonly IVersionManager versionManager;
        private readonly VersionHistoryViewModelFactory versionHistoryVmFactory = new VersionHistoryViewModelFactory();

        public RefreshVersionsOperation(IVersionManager versionManager)
        {
            this.versionManager = versionManager;
        }

        public override void Subscribe()
        {
            SubscribeTo(typeof(RefreshVersionsEvent), typeof(RefreshEvent));
        }

        public override void DoExecute(IApplicationEvent applicationEvent)
        {
            var selectedVersion = viewModel.SelectedVersion;
            RefreshVersionHistory();
            SetSelectedVersion(selectedVersion);
        }

        /// <summary>
        /// Overridden so a failure here does not fire RefreshVersionsEvent, which would run this
        /// same operation again.
        /// </summary>
        protected override void OnError()
        {
            // do not fire another refresh
        }

        private void RefreshVersionHistory()
        {
            viewModel.Versions.Clear();
            if (viewModel.FlowId != null && viewModel.FlowType != null)
            {
                var versions = versionManager.GetVersionHistory(viewModel.FlowId, viewModel.FlowType);
                if (versions != null)
                {
                    // The factory's result replaces the list; when the history is null the cleared
                    // list is kept, so it ends up holding only the working copy.
                    viewModel.Versions = versionHistoryVmFactory.Create(versions);
                }

                viewModel.Versions.Insert(0, versionHistoryVmFactory.CreateWorkingCopy(viewModel.FlowId, viewModel.FlowType));
            }
        }

        private void SetSelectedVersion(VersionHistoryViewModel previouslySelectedVersion)
        {
            if (previouslySelectedVersion != null)
            {
                // Matched by VersionId because the list now holds entries built by the factory.
                // FirstOrDefault returns null when the version is gone, and the check below then
                // selects the working copy.
                viewModel.SelectedVersion = viewModel.Versions.FirstOrDefault(v => v.VersionId == previouslySelectedVersion.VersionId);
            }

            if (viewModel.SelectedVersion == null)
            {
                viewModel.SelectWorkingCopy();
            }
        }
    }
}
