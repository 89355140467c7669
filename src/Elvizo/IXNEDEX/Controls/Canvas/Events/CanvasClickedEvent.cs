using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    /// <summary>
    /// This event indicates the canvas was clicked, but not a particular object on the canvas.
    /// </summary>
    public class CanvasClickedEvent : AbstractDiagramEvent
    {
        private System.Drawing.Point viewPoint;

        /// <summary>
        /// viewPoint is in integer control pixels and docPoint in float document coordinates. The
        /// two may differ once the view scrolls or zooms.
        /// </summary>
        public CanvasClickedEvent(string id, System.Drawing.Point viewPoint, System.Drawing.PointF docPoint) : base(id)
        {
            this.viewPoint = viewPoint;
            this.DocPoint = docPoint;
        }

        public System.Drawing.Point ViewPoint
        {
            get
            {
                return this.viewPoint;
            }
        }

        public System.Drawing.PointF DocPoint { get; private set; }
    }
}
