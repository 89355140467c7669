using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Canvas;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.Clipboard;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Events;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.Dataflows.Events;
using Elvizo.IXNEDEX.Dataflows.Stages;

using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell;
using Elvizo.ESDCommonUI;

using log4net;
using Northwoods.Go;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu.Actions
{
    /// <summary>
    /// Class to handle the actions performed by the items in the context menu that is displayed when the user 
    /// right clicks on the canvas.
    /// </summary>
    class CanvasContextActions
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public CanvasContextActions(DataflowController controller, ICanvas canvas)
        {
            this.controller = controller;
            this.canvas = canvas;

            if(canvas != null)
            {
                // The click point is captured at construction, so a later click on the canvas does
                // not move it.
                this.pointClicked = canvas.PointClicked;
            }
            this.ParentNode = null;
        }

        /// <summary>
        /// Constructor with parent stage
        /// </summary>
        public CanvasContextActions(DataflowController controller, ICanvas canvas, Stage parent)
        {
            this.controller = controller;
            this.canvas = canvas;
            this.ParentNode = parent;

            if (canvas != null)
            {
                this.pointClicked = canvas.PointClicked;
            }

            if(parent != null)
            {
                // With a parent, its subgraph location replaces the click point as the paste
                // origin.
                CanvasSubGraph cobj = controller.ModelViewAssociation.GetAssociatedCanvasObject(parent)
                          as CanvasSubGraph;
                if(cobj != null)
                {
                    float x = cobj.Location.X;
                    float y = cobj.Location.Y;
                    // The float coordinates are truncated toward zero, not rounded.
                    this.pointClicked = new System.Drawing.Point((int)x, (int)y);
                }
            }
        }
        #endregion

        /// <summary>
        /// Get/Set event mediator.
        /// </summary>
        public IEventMediator EventMediator
        {
            get 
            {
                return this.eventMediator; }
            set 
            { 
                this.eventMediator = value; 
            }
        }

        /// <summary>
        /// Get/Set stage clipboard
        /// </summary>
        public Editing.Clipboard.StageClipboardHelper ClipboardHelper
        {
            get { return clipboardHelper; }
            set { clipboardHelper = value; }
        }

        /// <summary>
        /// Get/Set the point where the context menu was invoked
        /// </summary>
        public System.Drawing.Point PointClicked
        {
            get { return pointClicked; }
            set { pointClicked = value; }
        }

        /// <summary>
        /// Event when Paste As Stage is selected
        /// </summary>
        public void OnPasteStage()
        {
            // The pasted stages are read right after this call, so the helper must keep
            // PastedStages set to this paste.
            this.clipboardHelper.Paste(this.controller, this.PointClicked, this.ParentNode, false);

            // check if the the paste is an embedded stage
            System.Collections.Generic.List<Stage> ppstages = this.clipboardHelper.PastedStages;
            // The event fires whenever the dataflow has any embedded flow, not only when this
            // paste added one.
            if(this.controller.Dataflow.HasEmbeddedFlow())
            {
                this.eventMediator.FireEvent(new PasteEmbeddedFlowEvent(this.controller.Canvas.ID, ppstages));
            }
        }

        /// <summary>
        /// Event when Paste As Sink is selected
        /// </summary>
        public void OnPasteStageAsSink()
        {
            // Unlike OnPasteStage, this does not take ParentNode into account.
            clipboardHelper.PasteAsSink(this.controller, this.PointClicked);
        }

        /// <summary>
        /// Event when Paste As Source is selected
        /// </summary>
        public void OnPasteStageAsSource()
        {
            clipboardHelper.PasteAsSource(this.controller, this.PointClicked);
        }


        /// <summary>
        /// Get/Set parent node
        /// </summary>
        public Stage ParentNode { get; set; }
        #region Private Members
        private IEventMediator eventMediator = null;
        private StageClipboardHelper clipboardHelper = null;
        private DataflowController controller = null;
        private ICanvas canvas = null;
        /// <summary>
        /// Stays (0,0) when the canvas is null and no parent location applies.
        /// </summary>
        private System.Drawing.Point pointClicked = default(System.Drawing.Point);
        #endregion
    }
}
