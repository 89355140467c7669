using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Asks the editor to put the stages of the embedded flow back in place of its stage, on the controller's canvas.</summary>
    public class UngroupEmbeddedFlowEvent : AbstractEvent
    {
        public UngroupEmbeddedFlowEvent(Stage stage, string rootFlowId, DataflowController controller)
        {
            Stage = stage;
            RootFlowId = rootFlowId;
            Controller = controller;
        }

        public Stage Stage { get; private set; }

        public string RootFlowId { get; private set; }

        /// <summary>The controller of the flow that holds the stage.</summary>
        public DataflowController Controller { get; private set; }
    }
}
