/*
 * Carries a canvas object's location before and after a move, both as PointF. It is the base of
 * ObjectMoveEvent and ObjectMovedEvent.
 */
using System.Drawing;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class AbstractObjectMovementEvent : AbstractCanvasObjectEvent
    {
        private PointF oldLocation;
        private PointF newLocation;

        public AbstractObjectMovementEvent(string id, ICanvasObject obj, PointF oldLoc, PointF newLoc)
            : base(id, obj)
        {
            this.oldLocation = oldLoc;
            this.newLocation = newLoc;
        }

        public PointF OldLocation
        {
            get
            {
                return this.oldLocation;
            }
        }

        public PointF NewLocation
        {
            get
            {
                return this.newLocation;
            }
            // NewLocation is writable while OldLocation is not, so a handler can change the target
            // point after the event is built.
            set
            {
                this.newLocation = value;
            }
        }
    }
}
