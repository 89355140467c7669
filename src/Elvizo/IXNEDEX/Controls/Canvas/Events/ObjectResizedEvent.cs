/*
 * Reports a canvas object's size before and after a resize as SizeF. Both values are fixed at
 * construction and are not validated, so zero or negative sizes pass through unchanged.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using System.Drawing;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class ObjectResizedEvent : AbstractCanvasObjectEvent
    {
        #region Instance Members

        private SizeF oldSize;
        private SizeF newSize;

        #endregion

        #region Properties

        public SizeF OldSize
        {
            get
            {
                return oldSize;
            }
        }

        public SizeF NewSize
        {
            get
            {
                return newSize;
            }
        }

        #endregion

        #region Construction

        public ObjectResizedEvent(string id, ICanvasObject obj, SizeF oldSz, SizeF newSz)
            : base(id, obj)
        {
            oldSize = oldSz;
            newSize = newSz;
        }

        #endregion
    }
}
