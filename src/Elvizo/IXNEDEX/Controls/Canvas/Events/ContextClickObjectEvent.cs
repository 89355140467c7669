/*
 * Command event carrying one canvas object for a context click. It adds nothing to its base, which
 * rejects a null object.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class ContextClickObjectEvent : AbstractCanvasObjectCommandEvent
    {
        public ContextClickObjectEvent(ICanvasObject obj)
            : base(obj)
        {
        }
    }
}
