/*
 * Handles PromoteVersionEvent: after the user confirms, it loads the selected version's flow from
 * the version manager and fires an UpdateFlowDefinitionEvent carrying it. Without a Yes nothing is
 * loaded or fired. CanExecute is not overridden, so it runs only while the pane is visible.
 */
namespace Elvizo.IXNEDEX.Versioning.Pane.Presenters.Operations
{
    using ApplicationShell.Events.Framework;
    using CM;
    using Common.Applications.Dataflows.Events;
    using log4net;
    using SAL.Services;

    /// <summary>
    /// Represents the presenter operation for promoting a version back to the currently selected flow
    /// </summary>
    public class PromoteVersionOperation : PresenterOperation
    {
        private static readonly ILog log = LogManager.GetLogger(typeof (PromoteVersionOperation));
        private readonly IVersionManager versionManager;

        public PromoteVersionOperation(IVersionManager versionManager)
        {
            this.versionManager = versionManager;
        }

        public override void Subscribe()
        {
            SubscribeTo(typeof(Versioning.Events.PromoteVersionEvent));
        }

        public override void DoExecute(IApplicationEvent applicationEvent)
        {
            var selectedVersion = viewModel.SelectedVersion;
            if (IsPromoteConfirmed())
            {
                // The flow is fetched by the view-model's flow type and the selected version's id;
                // an exception from GetFlow reaches the base Execute, which logs it, reports it
                // and fires a refresh.
                EventMediator.FireEvent(new UpdateFlowDefinitionEvent(versionManager.GetFlow(viewModel.FlowType, selectedVersion.VersionId)));
            }
        }

        private bool IsPromoteConfirmed()
        {
            return view.ShowMessageBox(
                Properties.Resources.PromoteVersionDialogText,
                Properties.Resources.PromoteVersionDialogCaption,
                MessageButtons.YesNo,
                MessageIcon.Question,
                MessageDefaultButton.Button2) == MessageResult.Yes;
        }
    }
}
