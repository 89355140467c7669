/*
 * Event for a created canvas port, passed with the canvas id to the base event.
 */
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
	public class PortCreatedEvent: AbstractCanvasObjectEvent
	{
        public ICanvasPort CanvasPort
        {
            // The as cast yields null if the stored object isn't a port.
            get { return CanvasObject as ICanvasPort; }
        }

        public PortCreatedEvent(string canvasID, ICanvasPort createdPort)
            : base(canvasID, createdPort)
        {
        }
	}
}
