using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Asks the editor to open the embedded flow of the stage; the root flow is the outermost flow.</summary>
    public class GetEmbeddedFlowEvent : AbstractEvent
    {
        public GetEmbeddedFlowEvent(Stage stage, string rootFlowId)
        {
            Stage = stage;
            RootFlowId = rootFlowId;
        }

        public Stage Stage { get; private set; }

        public string RootFlowId { get; private set; }
    }
}
