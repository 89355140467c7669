using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell.Events.WindowEvents;
using Elvizo.IXNEDEX.Controls.Canvas;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox
{
    public partial class ToolboxDocumentTree
    {
        /// <summary>
        /// When the window of the dataflow the tree follows has closed, the tree shows no dataflow.
        /// </summary>
        private void OnActiveViewClosedEvent(IApplicationEvent applicationEvent)
        {
            ActiveViewClosedEvent closedEvent = applicationEvent as ActiveViewClosedEvent;
            CanvasControl canvas = _dataflowController?.Canvas;
            if (closedEvent == null || canvas == null || (!canvas.IsDisposed && canvas.FindForm() != closedEvent.Form))
            {
                return;
            }

            _dataflowController = null;
            _embeddedFlowName = null;
            ultraTreeDocument.Nodes.Clear();
        }
    }
}
