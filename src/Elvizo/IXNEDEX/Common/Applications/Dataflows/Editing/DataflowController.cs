using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.Dataflows;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing
{
    // The namespace Common.Applications.Dataflow (of the preview types) hides the model's Dataflow here.
    using Dataflow = Elvizo.IXNEDEX.Dataflows.Dataflow;

    /// <summary>
    /// One dataflow shown on a canvas: the flow (for an embedded flow, its parent flow too), its
    /// canvas, and which canvas object shows which object of the flow.
    /// </summary>
    public class DataflowController
    {
        public DataflowController(Dataflow dataflow, Dataflow parentflow, CanvasControl canvas)
        {
            Dataflow = dataflow;
            Parentflow = parentflow;
            Canvas = canvas;
            ModelViewAssociation = new ModelViewAssociation();
        }

        public Dataflow Dataflow { get; private set; }

        /// <summary>The flow that holds this one as an embedded flow; null for a flow of its own.</summary>
        public Dataflow Parentflow { get; private set; }

        public CanvasControl Canvas { get; private set; }

        public IModelViewAssociation ModelViewAssociation { get; private set; }

        public string FlowID
        {
            get { return Dataflow.Metadata.ID; }
        }
    }
}
