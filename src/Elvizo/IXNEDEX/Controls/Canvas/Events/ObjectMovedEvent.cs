/*
 * Non-cancellable movement event with the old and new locations of a canvas object. It adds
 * nothing to its base.
 */
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using System.Drawing;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class ObjectMovedEvent : AbstractObjectMovementEvent
    {
        public ObjectMovedEvent(string id, ICanvasObject obj, PointF oldLoc, PointF newLoc) 
            : base(id, obj, oldLoc, newLoc)
        {
        }
    }
}
