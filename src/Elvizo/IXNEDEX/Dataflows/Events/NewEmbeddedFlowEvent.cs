using System.Collections;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Dataflows.Events
{
    /// <summary>Asks the editor to group the selected stages and the channels between them into an embedded flow; the clipboard holds their copy.</summary>
    public class NewEmbeddedFlowEvent : AbstractEvent
    {
        public NewEmbeddedFlowEvent(string flowId, string canvasId, ICanvasObject[] canvasObjects, Hashtable nodesToStages, Hashtable linksToChannels)
        {
            FlowId = flowId;
            CanvasId = canvasId;
            CanvasObjects = canvasObjects;
            NodesToStages = nodesToStages;
            LinksToChannels = linksToChannels;
        }

        public string FlowId { get; private set; }

        public string CanvasId { get; private set; }

        /// <summary>The selected canvas objects.</summary>
        public ICanvasObject[] CanvasObjects { get; private set; }

        /// <summary>The selected stages by the ID of their canvas node.</summary>
        public Hashtable NodesToStages { get; private set; }

        /// <summary>The selected channels by the ID of their canvas link.</summary>
        public Hashtable LinksToChannels { get; private set; }
    }
}
