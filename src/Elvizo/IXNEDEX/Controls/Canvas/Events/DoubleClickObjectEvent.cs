/*
 * Command event carrying the one double-clicked canvas object. It adds nothing to its base, which
 * rejects a null object.
 */
using Elvizo.IXNEDEX.ApplicationShell;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class DoubleClickObjectEvent : AbstractCanvasObjectCommandEvent
    {
        public DoubleClickObjectEvent(ICanvasObject obj)
            : base(obj)
        {
        }
    }
}
