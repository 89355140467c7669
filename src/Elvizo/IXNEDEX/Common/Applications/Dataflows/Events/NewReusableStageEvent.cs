using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Asks for the stage to be kept as a reusable stage.</summary>
    public class NewReusableStageEvent : AbstractEvent
    {
        public NewReusableStageEvent(Stage stage, string canvasId)
        {
            Stage = stage;
            CanvasId = canvasId;
        }

        public Stage Stage { get; private set; }

        public string CanvasId { get; private set; }
    }
}
