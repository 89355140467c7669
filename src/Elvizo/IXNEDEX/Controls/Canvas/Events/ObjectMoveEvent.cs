/*
 * Cancellable form of the movement event that also carries the Go view of the move. Handlers can
 * set Cancel, and they can alter the target through the inherited writable NewLocation. The view
 * is stored as given and may be null.
 */
using NW = Northwoods.Go;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using System.Drawing;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class ObjectMoveEvent : AbstractObjectMovementEvent, ICancellableEvent
    {
        private bool cancel;
        private NW.GoView view;

        public ObjectMoveEvent(string id, ICanvasObject obj, PointF oldLoc, PointF newLoc, NW.GoView view)
            : base(id, obj, oldLoc, newLoc)
        {
            this.view = view;
        }


        #region ICancellableEvent Members

        public bool Cancel
        {
            get
            {
                return this.cancel;
            }
            set
            {
                this.cancel = value;
            }
        }

        #endregion

        public NW.GoView View
        {
            get
            {
                return this.view;
            }
        }
    }
}
