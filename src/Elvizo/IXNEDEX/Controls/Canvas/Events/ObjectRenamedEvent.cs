/*
 * General rename event for canvas objects. It adds nothing to its base, so it inherits Cancel and
 * CancelIfEmptyOrTaken.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class ObjectRenamedEvent : AbstractObjectRenamedEvent
    {
        public ObjectRenamedEvent(string id, ICanvasObject obj, string oldNm, string newNm)
            : base(id, obj, oldNm, newNm)
        { 
        }
    }
}
