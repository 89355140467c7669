/*
 * Command event carrying a canvas object and a requested size. SizeF is a value type, so it cannot
 * be null, and no range check is made.
 */
using Elvizo.IXNEDEX.ApplicationShell;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using System.Drawing;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class ResizeObjectEvent : AbstractCanvasObjectCommandEvent
    {
        private SizeF newSize;

        public SizeF NewSize
        {
            get
            {
                return newSize;
            }
        }

        public ResizeObjectEvent(ICanvasObject obj, SizeF newSz) : base(obj)
        {
            this.newSize = newSz;
        }
    }
}
