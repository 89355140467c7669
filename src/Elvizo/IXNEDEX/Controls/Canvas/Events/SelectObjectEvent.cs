/*
 * Reports a selection of one canvas object, with a SingleSelect flag.
 */
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class SelectObjectEvent : AbstractCanvasObjectEvent
    {
        public bool SingleSelect
        {
            get
            {
                return this.singleSelect;
            }
        }

        /// <summary>
        /// This initializer gives the two-argument constructor true; only the three-argument one
        /// can set false.
        /// </summary>
        private bool singleSelect = true;

        public SelectObjectEvent(string id, ICanvasObject obj) : base(id, obj)
        {
        }

        public SelectObjectEvent(string id, ICanvasObject obj, bool doSingleSelect)
            : base(id, obj)
        {
            this.singleSelect = doSingleSelect;
        }
    }
}
