/*
 * Adds nothing to AbstractObjectRenamedEvent; its distinct type lets handlers subscribe to it
 * apart from ObjectRenamedEvent.
 */
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class InspectionPointRenameEvent : AbstractObjectRenamedEvent
    {
        public InspectionPointRenameEvent(string id, ICanvasObject obj, string oldNm, string newNm)
            : base(id, obj, oldNm, newNm)
        {
        }
    }
}
