/*
 * Reports that a link was removed from a port and carries both. The link is also passed to the
 * base as the event's canvas object, so CanvasLink and CanvasObject return the same instance.
 */
using System;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class LinkRemovedEvent : AbstractCanvasObjectEvent
    {
        private ICanvasLink link;
        private ICanvasPort port;

        public ICanvasLink CanvasLink
        {
            get
            {
                return this.link;
            }
        }

        public ICanvasPort CanvasPort
        {
            get
            {
                return this.port;
            }
        }

        public LinkRemovedEvent(string canvasID, ICanvasLink canvasLink, ICanvasPort canvasPort) : base(canvasID, canvasLink)
        {
            if (canvasLink == null)
            {
                throw new ArgumentNullException("canvasLink");
            }
            // The port is checked only here, while the link is also checked by the base
            // constructor.
            if (canvasPort == null)
            {
                throw new ArgumentNullException("canvasPort");
            }

            this.link = canvasLink;
            this.port = canvasPort;
        }
	}
}
