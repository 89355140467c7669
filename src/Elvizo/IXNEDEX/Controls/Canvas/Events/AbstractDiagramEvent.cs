/*
 * Base for events tied to one canvas; it stores that canvas's ID and exposes it as CanvasID.
 */
using System;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public abstract class AbstractDiagramEvent : AbstractEvent
	{       
        public string CanvasID
        {
            get
            {
                return this.id;
            }
        }

        protected string id = String.Empty;

        public AbstractDiagramEvent(string diagramID)
            : base()
        {
            // Null and empty IDs are both rejected, and both raise ArgumentNullException named
            // "id".
            if (diagramID == null || diagramID == String.Empty)
            {
                throw new ArgumentNullException("id");
            }

            this.id = diagramID;
        }

        
    }
}
