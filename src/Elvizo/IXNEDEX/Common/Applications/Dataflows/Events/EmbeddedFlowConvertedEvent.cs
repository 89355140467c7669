using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Tells that an embedded flow on the canvas of the given id was turned back into stages of its parent flow.</summary>
    public class EmbeddedFlowConvertedEvent : AbstractEvent
    {
        public EmbeddedFlowConvertedEvent(string canvasId)
        {
            CanvasId = canvasId;
        }

        public string CanvasId { get; private set; }
    }
}
