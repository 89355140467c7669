/*
 * After a dataflow or process flow is saved, stores the saved flow's id on the pane view model and
 * asks for the version list to be refreshed.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell.Events.Versioning;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Events;
using Elvizo.IXNEDEX.Common.Applications.Editing.Events;

namespace Elvizo.IXNEDEX.Versioning.Pane.Presenters.Operations
{
    public class UpdateFlowIDOperation : PresenterOperation
    {
        public override void Subscribe()
        {
            SubscribeTo(typeof(DataflowSavedEvent), typeof(ProcessFlowSavedEvent));
        }

        public override void DoExecute(IApplicationEvent applicationEvent)
        {
            IFlowSavedEvent flowSavedEvent = applicationEvent as IFlowSavedEvent;
            if (flowSavedEvent != null)
            {
                viewModel.FlowId = flowSavedEvent.FlowID;
            }
            // The refresh fires even when the event carries no flow id, so the list reloads after
            // every handled save.
            EventMediator.FireEvent(new RefreshVersionsEvent());
        }
    }
}
