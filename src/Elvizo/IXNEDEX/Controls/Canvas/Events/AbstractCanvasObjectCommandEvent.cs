/*
 * Base for command events that carry one canvas object and no canvas ID.
 */
using System;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;


namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public abstract class AbstractCanvasObjectCommandEvent : AbstractEvent
    {
        private ICanvasObject canvasObject;
        public ICanvasObject CanvasObject
        {
            get
            {
                return canvasObject;
            }
        }
        public AbstractCanvasObjectCommandEvent(ICanvasObject obj)
            : base()
        {
            // Rejecting null here means CanvasObject is never null for any subclass.
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            this.canvasObject = obj;
        }
    }
}
