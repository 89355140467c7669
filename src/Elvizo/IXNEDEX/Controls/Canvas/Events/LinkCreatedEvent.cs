/*
 * Event announcing a created canvas link, passed with its id to the base event.
 */
using System;
using System.Windows.Forms;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class LinkCreatedEvent:AbstractCanvasObjectEvent
    {
        public ICanvasLink CanvasLink
        {
            // The as cast yields null if the stored object isn't a link.
            get { return canvasObject as ICanvasLink; }
        }	
        public LinkCreatedEvent(String id, ICanvasLink link)
            : base(id, link)
        {
        }
    }
}
