/*
 * Reports that a link was reconnected and passes through details from the relinking tool: the
 * original start and end ports and the direction. Each tool-backed property has a fallback when no
 * tool was given. The ports then become null and Forwards becomes true.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Controls.Canvas.Tools;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class LinkRelinkedEvent : AbstractCanvasObjectEvent
    {
        private DiagramToolRelinking toolRelinking;

        public ICanvasLink CanvasLink
        {
            get
            {
                // The constructor only accepts an ICanvasLink, so this cast succeeds unless a
                // subclass replaces canvasObject.
                return this.canvasObject as ICanvasLink;
            }
        }

        public ICanvasPort OriginalEndPort
        {
            get
            {
                ICanvasPort port = null;
                if (toolRelinking != null)
                {
                    // The as cast yields null when the tool's original port is not an ICanvasPort.
                    port = toolRelinking.OriginalEndPort as ICanvasPort;
                }
                
                return port;
            }
        }

        public ICanvasPort OriginalStartPort
        {
            get
            {
                ICanvasPort port = null;
                if (toolRelinking != null)
                {
                    port = toolRelinking.OriginalStartPort as ICanvasPort;
                }

                return port;
            }
        }

        public bool Forwards
        {
            get
            {
                bool isForward = true;
                if (toolRelinking != null)
                {
                    // Without a tool the default true is kept.
                    isForward = toolRelinking.Forwards;
                }
                return isForward;
            }
        }

        public LinkRelinkedEvent(string id, ICanvasLink link, DiagramToolRelinking tool) : base(id, link)
        {
            toolRelinking = tool;
        }

    }
}
