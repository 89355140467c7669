/*
 * Reports an item dropped on a canvas and its drop point. The item is typed as object, so any
 * non-null value can be carried.
 */
using System;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using System.Drawing;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    /// <summary>
    /// This event is raised when a ICanvasObject is dropped on the canvs.
    /// </summary>
    public class ObjectDroppedEvent : AbstractDiagramEvent
    {
        private object obj;
        private PointF point;

        public object DroppedObject
        {
            get
            {
                return this.obj;
            }
        }

        public PointF Point 
        {
            get
            {
                return this.point;
            }
        }

        public ObjectDroppedEvent(string id, object droppedObj, PointF pt) : base(id)
        {
            if (droppedObj == null)
            {
                throw new ArgumentNullException("obj");
            }
            this.obj = droppedObj;
            // CanvasObjectDropStrategy passes the object's document location here after placing
            // it.
            this.point = pt;
        }
    }
}
