/*
 * Diagram event carrying one canvas object and a target PointF location. Unlike ObjectMoveEvent,
 * it has no old location and no Cancel flag.
 */
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using System.Drawing;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class MoveObjectEvent : AbstractCanvasObjectEvent
    {
        private PointF newLocation;

        public PointF NewLocation
        {
            get
            {
                return this.newLocation;
            }
        }

        public MoveObjectEvent(string id, ICanvasObject obj, PointF newLoc) : base(id, obj)
        {
            this.newLocation = newLoc;
        }
    }
}
