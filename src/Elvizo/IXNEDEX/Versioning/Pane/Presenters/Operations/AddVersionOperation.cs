/*
 * Handles AddVersionEvent by storing a new version of the event's flow through the version manager
 * and writing the stored result back onto the event. It then inserts that version into the pane's
 * list, but only when the pane is visible and shows that same flow. The name passed for the new
 * version comes from the flow's stored history, which is turned into view-models and then into a
 * version object.
 */
namespace Elvizo.IXNEDEX.Versioning.Pane.Presenters.Operations
{
    using ApplicationShell.Events.Framework;
    using Dataflows.Events.Versioning;
    using SAL.DataTypes;
    using SAL.DataTypes.Versioning;
    using SAL.Services;
    using ViewModels.Factories;
    using BL;

    /// <summary>
    /// Represents the presenter operation for adding a new version
    /// </summary>
    public class AddVersionOperation : PresenterOperation
    {
        private readonly IVersionManager versionManager;
        private readonly VersionHistoryViewModelFactory versionHistoryFactory = new VersionHistoryViewModelFactory();
        private readonly VersionFactory versionFactory = new VersionFactory();

        public AddVersionOperation(IVersionManager versionManager)
        {
            this.versionManager = versionManager;
        }

        public override void Subscribe()
        {
            SubscribeTo(typeof(AddVersionEvent));
        }

        public override bool CanExecute(IApplicationEvent appEvent)
        {
            // Replaces the base visibility check, so adding a version goes ahead even when the
            // pane is hidden; UpdateViewModel then leaves the list alone.
            return true;
        }

        public override void DoExecute(IApplicationEvent applicationEvent)
        {
            var evt = (AddVersionEvent)applicationEvent;
            // The new version's name is derived from the flow's stored versions through
            // VersionFactory and its ToString, as the pane may be hidden or show another flow.
            var previousVersion = versionFactory.Create(versionHistoryFactory.Create(versionManager.GetVersionHistory(
                evt.FlowDefinition.ID, evt.FlowDefinition is DataflowDefinition ? "Dataflow" : "ProcessFlow")));
            var flowDefinition = evt.FlowDefinition;
            var newVersion = CreateVersion(flowDefinition, previousVersion.ToString(), evt.Comment);
            // The stored version is set on the event itself, so the code that fired the event can
            // read it from there.
            UpdateAddVersionEvent(newVersion, evt);
            UpdateViewModel(newVersion, flowDefinition.ID);
        }

        private VersionHistory CreateVersion(IFlowDefinition flowDefinition, string name, string comment)
        {
            return versionManager.Add(flowDefinition, name, comment);
        }

        private void UpdateViewModel(VersionHistory newVersion, string flowId)
        {
            if (viewModel.Visible && viewModel.FlowId == flowId)
            {
                // Index 1 puts the new version just below index 0, the slot
                // RefreshVersionsOperation fills with the working copy.
                viewModel.Versions.Insert(1, versionHistoryFactory.Create(newVersion));
            }
        }

        private static void UpdateAddVersionEvent(VersionHistory newVersion, AddVersionEvent addVersionEvent)
        {
            addVersionEvent.Version = newVersion;
        }
    }
}
