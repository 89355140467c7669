/*
 * Reports a double click on one canvas object and whether the Alt key was down, as passed by the
 * caller. The flag is fixed at construction.
 */
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class ObjectDoubleClickedEvent : AbstractCanvasObjectEvent
    {
        private bool altDown;

        public bool AltDown
        {
            get
            {
                return this.altDown;
            }
        }

        public ObjectDoubleClickedEvent(string id, ICanvasObject obj, bool altDown) : base(id, obj)
        {
            this.altDown = altDown;
        }
    }
}
