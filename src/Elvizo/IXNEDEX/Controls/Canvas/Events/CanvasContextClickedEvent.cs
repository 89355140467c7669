/*
 * Carries a context click on a canvas with the point as an integer Point and as a PointF document
 * point, plus an array of canvas objects. The array is stored as given and may be null. Its public
 * setter lets handlers replace it after construction.
 */
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    /// <summary>
    /// This event indicates the canvas was context clicked, but not a particular object on the canvas.
    /// </summary>
    public class CanvasContextClickedEvent : AbstractDiagramEvent
    {
        /// <summary>
        /// Integer Point, while DocPoint keeps fractional document coordinates.
        /// </summary>
        private System.Drawing.Point viewPoint;
        private ICanvasObject[] canvasObjects;

        public CanvasContextClickedEvent(string id, System.Drawing.Point viewPoint, System.Drawing.PointF docPoint, ICanvasObject[] canvasObjects)
            : base(id)
        {
            this.viewPoint = viewPoint;
            this.DocPoint = docPoint;
            this.canvasObjects = canvasObjects;

        }

        public System.Drawing.Point ViewPoint
        {
            get
            {
                return this.viewPoint;
            }
        }

        public System.Drawing.PointF DocPoint { get; private set; }


        public ICanvasObject[] CanvasObjects 
        {
            get
            {
                return canvasObjects;
            }
            set
            {
                canvasObjects = value;
            }
        }
    }
}
