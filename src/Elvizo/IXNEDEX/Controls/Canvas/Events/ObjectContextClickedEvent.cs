/*
 * Reports a context click on a particular canvas object. It carries the click point as an integer
 * Point and as a PointF document point, plus an array of canvas objects. The array is stored as
 * given, and unlike in CanvasContextClickedEvent it cannot be replaced after construction.
 */
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class ObjectContextClickedEvent : AbstractCanvasObjectEvent
    {
        private System.Drawing.Point viewPoint;
        private ICanvasObject[] canvasObjects;

        public ObjectContextClickedEvent(string id, ICanvasObject obj, System.Drawing.Point viewPoint, System.Drawing.PointF docPoint, ICanvasObject[] canvasObjects)
            : base(id, obj)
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

        public ICanvasObject[] CanvasObjects
        {
            get
            {
                return this.canvasObjects;
            }
        }

        public System.Drawing.PointF DocPoint { get; private set; }
    }
}
