/*
 * Base for diagram events about a single canvas object. It pairs the object with the canvas ID
 * held by AbstractDiagramEvent.
 */
using System;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public abstract class AbstractCanvasObjectEvent : AbstractDiagramEvent
	{       
        /// <summary>
        /// Protected so subclasses such as LinkRelinkedEvent can read it as a more specific type.
        /// </summary>
        protected ICanvasObject canvasObject;
        public ICanvasObject CanvasObject
        {
            get
            {
                return this.canvasObject;
            }
        }

        public AbstractCanvasObjectEvent(string id, ICanvasObject obj) : base(id)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            this.canvasObject = obj;
        }
    }
}
