/*
 * Handles a VersionExposeToggleEvent by exposing or unexposing a flow version through the version
 * manager. DoExecute first resolves the target version, which may mean creating one from the
 * working copy. It then asks listeners to confirm through cancellable before-events, performs the
 * toggle and publishes the validation outcome. Only a successful toggle flips the IsExposed flag,
 * updates the pane rows, writes the result back onto the event and fires AfterFlowExposedEvent.
 * The flowDefinition field carries a definition captured while creating a version into the
 * confirmation step of the same call.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell.Events.Versioning;
using Elvizo.IXNEDEX.CM;
using Elvizo.IXNEDEX.Common.Applications.Dataflows;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Events;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Validation;
using Elvizo.IXNEDEX.Dataflows.Events;
using Elvizo.IXNEDEX.Dataflows.Events.Versioning;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.SAL.Services;
using Elvizo.IXNEDEX.Versioning.Events;
using Elvizo.IXNEDEX.Versioning.Pane.ViewModels;
using Elvizo.IXNEDEX.Versioning.Properties;
using Elvizo.ESDCommonUI;
using Infragistics.Win.UltraWinDock;
using System;
using System.Linq;

namespace Elvizo.IXNEDEX.Versioning.Pane.Presenters.Operations
{
    public class ToggleExposeOperation : PresenterOperation
    {
        private readonly IVersionManager versionManager;
        /// <summary>
        /// Set from each handled event; when it is null, validation errors are never shown in a
        /// pane.
        /// </summary>
        public DockablePaneBase ValidateControlPane { get; set; }
        private readonly CommonEditorDialogFactory commonEditorDialogFactory;
        private readonly ValidationResultsViewer validationResultsViewer;
        /// <summary>
        /// Holds the editor's definition when GetVersion creates a new version; it is reset at the
        /// start of every GetVersion so a value from an earlier event is never reused.
        /// </summary>
        private SAL.DataTypes.IFlowDefinition flowDefinition = null;

        public ToggleExposeOperation(IVersionManager versionManager, CommonEditorDialogFactory commonEditorDialogFactory,
            ValidationResultsViewer validationResultsViewer)
        {
            this.versionManager = versionManager;
            this.commonEditorDialogFactory = commonEditorDialogFactory;
            this.validationResultsViewer = validationResultsViewer;
        }

        public override void Subscribe()
        {
            SubscribeTo(typeof(VersionExposeToggleEvent));
        }

        /// <summary>
        /// Accepts every event; DoExecute itself ignores events of other types.
        /// </summary>
        public override bool CanExecute(IApplicationEvent appEvent)
        {
            return true;
        }

        public override void DoExecute(IApplicationEvent applicationEvent)
        {
            VersionExposeToggleEvent exposeEvent = applicationEvent as VersionExposeToggleEvent;

            if (exposeEvent == null)
            {
                return;
            }

            ValidateControlPane = exposeEvent.ValidateControlPane;
            SAL.DataTypes.Versioning.VersionHistory version = GetVersion(exposeEvent);

            // A null version or a cancelled confirmation ends the call without any change.
            if (version != null && IsToggleExposeConfirmed(version))
            {
                ValidationResults validationResults = ToggleExpose(version);

                // Results are published before the success check, so a failed validation still
                // updates the visual cues and the results viewer.
                EventMediator.FireEvent(new DataflowNodeVisualCueChangedEvent(
                    new FlowValidationResults(version.Name, validationResults)));

                SetValidationResults(version, validationResults);

                // On failure IsExposed stays unchanged; the error pane opens only when the event
                // asks for it.
                if (!validationResults.Success)
                {
                    if (exposeEvent.ShowError)
                    {
                        ShowValidationErrorsPane();
                    }
                    return;
                }

                // The flag is flipped only after the manager call succeeded, and is then mirrored
                // into the pane rows.
                version.IsExposed = !version.IsExposed;
                UpdateViewModel(version);

                // Written back so the code that fired the event can read the new exposure state.
                exposeEvent.Exposed = version.IsExposed;

                EventMediator.FireEvent(new AfterFlowExposedEvent(version.IsExposed));
            }
        }

        private void SetValidationResults(SAL.DataTypes.Versioning.VersionHistory version,
            ValidationResults validationResults)
        {
            if (validationResultsViewer != null)
            {
                validationResultsViewer.Results = new FlowValidationResults(version.Name, validationResults);
            }
        }

        private SAL.DataTypes.Versioning.VersionHistory GetVersion(VersionExposeToggleEvent exposeEvent)
        {
            flowDefinition = null;

            // Resolution order: the version on the event, then a new version when nothing or the
            // working copy is selected, then the selected version.
            if (exposeEvent.Version != null)
            {
                return exposeEvent.Version;
            }

            if (viewModel.SelectedVersion == null || viewModel.SelectedVersion.IsWorkingCopy)
            {
                // The definition is pulled from the open editor through an event, then
                // AddVersionEvent creates a version named from resources; if no version comes
                // back, DoExecute stops.
                ToFlowDefinitionEvent toFlowDefinitionEvent = new ToFlowDefinitionEvent();
                EventMediator.FireEvent(toFlowDefinitionEvent);
                flowDefinition = toFlowDefinitionEvent.Definition;

                AddVersionEvent addVersionEvent = new AddVersionEvent(flowDefinition, Properties.Resources.VersionNameOnExpose);
                EventMediator.FireEvent(addVersionEvent);
                return addVersionEvent.Version;
            }

            return viewModel.SelectedVersion;
        }

        private ValidationResults ToggleExpose(SAL.DataTypes.Versioning.VersionHistory version)
        {
            // Unexposing is keyed by flow id and reported as successful without validation;
            // exposing is keyed by version id and returns the manager's validation results.
            if (version.IsExposed)
            {
                versionManager.UnExpose(viewModel.FlowType, viewModel.FlowId);
                return new ValidationResults() { Success = true };
            }

            return versionManager.Expose(viewModel.FlowType, version.VersionId);
        }

        /// <summary>
        /// The current state picks the direction: a version that is not exposed is exposed, and an
        /// exposed one is unexposed.
        /// </summary>
        private bool IsToggleExposeConfirmed(SAL.DataTypes.Versioning.VersionHistory version)
        {
            if (!version.IsExposed)
            {
                return IsExposeConfirmed(version);
            }

            return IsUnExposeConfirmed();
        }

        private bool IsExposeConfirmed(SAL.DataTypes.Versioning.VersionHistory version)
        {
            var beforeFlowExposedEvent = CreateBeforeFlowExposedEvent(version);
            EventMediator.FireEvent(beforeFlowExposedEvent);
            // Any listener that sets Cancel vetoes the expose.
            return !beforeFlowExposedEvent.Cancel;
        }

        private SAL.DataTypes.IFlowDefinition GetFlowDefinition(SAL.DataTypes.Versioning.VersionHistory version)
        {
            // Reuses the definition captured in GetVersion for a newly created version; otherwise
            // loads it by version id according to the flow type.
            if (flowDefinition != null)
            {
                return flowDefinition;
            }

            if (viewModel.FlowType == "Dataflow")
            {
                return versionManager.GetDataflow(version.VersionId);
            }
            else
            {
                return versionManager.GetProcessFlow(version.VersionId);
            }
        }

        private ICancellableEvent CreateBeforeFlowExposedEvent(
            SAL.DataTypes.Versioning.VersionHistory version)
        {
            SAL.DataTypes.IFlowDefinition flowDefinition = GetFlowDefinition(version);

            // FlowType picks the generic event type, so the definition must be of the matching
            // concrete class or the cast throws InvalidCastException.
            if (viewModel.FlowType == "Dataflow")
            {
                return new BeforeFlowExposedEvent<SAL.DataTypes.DataflowDefinition>((SAL.DataTypes.DataflowDefinition)flowDefinition, Common.Applications.Editing.ChangeTypes.ExposureChanged);
            }
            else
            {
                return new BeforeFlowExposedEvent<SAL.DataTypes.ProcessFlowDefinition>((SAL.DataTypes.ProcessFlowDefinition)flowDefinition, Common.Applications.Editing.ChangeTypes.ExposureChanged);
            }
        }

        private bool IsUnExposeConfirmed()
        {
            // Only dataflows get a cancellable unexpose event; process flows are always confirmed.
            if (viewModel.FlowType == "Dataflow")
            {
                BeforeDataflowUnExposedEvent beforeDataflowUnExposedEvent =
                    new BeforeDataflowUnExposedEvent(viewModel.FlowId, Common.Applications.Editing.ChangeTypes.ExposureChanged);
                EventMediator.FireEvent(beforeDataflowUnExposedEvent);

                if (beforeDataflowUnExposedEvent.Cancel)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Example: rows A (exposed) and B; exposing B clears A and sets B true, while unexposing B
        /// finds no other exposed row and sets B false.
        /// </summary>
        private void UpdateViewModel(SAL.DataTypes.Versioning.VersionHistory version)
        {
            // Revoke previous exposed version, if any
            VersionHistoryViewModel previousExposedVersion =
                viewModel.Versions.FirstOrDefault(v => v.IsExposed && v.VersionId != version.VersionId);

            if (previousExposedVersion != null)
            {
                previousExposedVersion.IsExposed = false;
            }

            VersionHistoryViewModel currentVersion = viewModel.Versions.FirstOrDefault(v => v.VersionId == version.VersionId);

            if (currentVersion != null)
            {
                currentVersion.IsExposed = version.IsExposed;
            }
        }

        private void ShowValidationErrorsPane()
        {
            if (ValidateControlPane == null)
            {
                return;
            }

            // Closed is cleared before Show and Activate so a pane that had been closed is brought
            // back and focused.
            ValidateControlPane.Closed = false;
            ValidateControlPane.Show();
            ValidateControlPane.Activate();
        }
    }
}
