using System;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    /// <summary>
    /// This event indicates the selected object(s) are being deleted.
    /// This event is different than OnDeleteObject because this event is raised
    /// for any deleting object before the deleting occurs, so this event can be cancelled
    /// before the delete happens.
    /// This event is called just before ObjectDeletedEvent.
    /// </summary>
    public class ObjectDeletingEvent : AbstractDiagramEvent
    {
        private bool cancel;
        private ICanvasObject[] canvasObjects;

        /// <summary>
        /// The setter ORs, so once any handler sets true, a later false cannot clear it. Example:
        /// true, then false, leaves Cancel true.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return this.cancel;
            }
            set
            {
                cancel |= value;
            }
        }


        public ICanvasObject[] CanvasObjects
        {
            get
            {
                return canvasObjects;

            }
            set
            {
                canvasObjects = value;
            }
        }

        public ObjectDeletingEvent(string id, ICanvasObject[] objects)
            : base(id)
        {
            // An empty array passes; only null is rejected. The setter can still assign null
            // afterwards.
            if (objects == null)
            {
                throw new ArgumentNullException("canvasObjects");
            }
            this.canvasObjects = objects;
        }
    }
}
