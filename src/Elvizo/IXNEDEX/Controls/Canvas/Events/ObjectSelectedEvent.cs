/*
 * Event for a selected canvas object, handing its id and object to the base event.
 */
using System;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class ObjectSelectedEvent:AbstractCanvasObjectEvent
    {
        public ObjectSelectedEvent(String id, ICanvasObject obj) : base(id, obj)
        {
        }

    }
}
