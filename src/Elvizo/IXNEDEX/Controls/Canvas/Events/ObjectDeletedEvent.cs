/*
 * Event for a deleted canvas object, with a settable Model that the constructor doesn't fill.
 */
using System;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class ObjectDeletedEvent:AbstractCanvasObjectEvent
    {
        /// <summary>
        /// Stays null until the Model setter is called.
        /// </summary>
        private object model;

        public object Model
        {
            get { return model; }
            set { model = value; }
        }
        public ObjectDeletedEvent(String id, ICanvasObject obj) : base(id, obj)
        {
        }
    }
}
