/*
 * Answers a GetEditingContextForSelectedVersionEvent by filling its Context with the editing
 * context the retriever builds for the pane's selected version and flow type. Context is left
 * untouched when nothing is selected or the working copy is selected. The operation runs even
 * while the pane is hidden.
 */
namespace Elvizo.IXNEDEX.Versioning.Pane.Presenters.Operations
{
    using ApplicationShell.Events.Framework;
    using Common.Applications.Editing.Events.Versioning;
    using BL;

    /// <summary>
    /// Represents the presenter operation for getting the editing context for the selected version
    /// </summary>
    public class GetEditingContextForSelectedVersionOperation : PresenterOperation
    {
        private readonly IEditingContextRetriever contextRetriever;

        public GetEditingContextForSelectedVersionOperation(IEditingContextRetriever contextRetriever)
        {
            this.contextRetriever = contextRetriever;
        }

        public override void Subscribe()
        {
            SubscribeTo(typeof(GetEditingContextForSelectedVersionEvent));
        }

        public override bool CanExecute(IApplicationEvent appEvent)
        {
            return true;
        }

        public override void DoExecute(IApplicationEvent applicationEvent)
        {
            var appEvent = (GetEditingContextForSelectedVersionEvent)applicationEvent;
            var selectedVersion = viewModel.SelectedVersion;
            if (selectedVersion != null && !selectedVersion.IsWorkingCopy)
            {
                appEvent.Context = contextRetriever.Get(selectedVersion, viewModel.FlowType);
            }
        }
    }
}
