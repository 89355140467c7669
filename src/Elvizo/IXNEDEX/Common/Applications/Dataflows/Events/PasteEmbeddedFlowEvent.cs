using System.Collections.Generic;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Tells that stages were pasted on the canvas of a flow that holds embedded flows.</summary>
    public class PasteEmbeddedFlowEvent : AbstractEvent
    {
        public PasteEmbeddedFlowEvent(string canvasId, List<Stage> pastedStages)
        {
            CanvasId = canvasId;
            PastedStages = pastedStages;
        }

        public string CanvasId { get; private set; }

        public List<Stage> PastedStages { get; private set; }
    }
}
