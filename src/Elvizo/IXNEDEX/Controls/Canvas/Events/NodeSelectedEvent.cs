/*
 * Event for a selected node, handing its id and object to the base event.
 */
using System;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class NodeSelectedEvent:AbstractCanvasObjectEvent
    {
        public NodeSelectedEvent(String id, ICanvasObject obj)
            : base(id, obj)
        {
        }
    }
}
