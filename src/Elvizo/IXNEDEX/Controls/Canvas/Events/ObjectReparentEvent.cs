/*
 * Reports a change of a canvas object's parent, with the parent and two flags. The three
 * constructors differ only in how many flags they take, and omitted flags default to false. All
 * three properties have public setters, so handlers can change them after construction.
 */
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class ObjectReparentEvent : AbstractCanvasObjectEvent
    {
        #region Instance Fields/Properties
        
        /// <summary>
        /// Not null-checked, so the parent may be null.
        /// </summary>
        public ICanvasObject ParentObject { get; set; }
        public bool IsRemoved { get; set; }
        public bool BeforeChange { get; set; }

        #endregion

        public ObjectReparentEvent(string id, ICanvasObject obj, 
            ICanvasObject parentObj) : base(id, obj)
        {
            ParentObject = parentObj;
            IsRemoved = false;
            BeforeChange = false;
        }

        public ObjectReparentEvent(string id, ICanvasObject obj,
            ICanvasObject parentObj, bool remove) : base(id, obj)
        {
            ParentObject = parentObj;
            IsRemoved = remove;
            BeforeChange = false;
        }

        public ObjectReparentEvent(string id, ICanvasObject obj,
            ICanvasObject parentObj, bool remove, bool beforeChange)
            : base(id, obj)
        {
            ParentObject = parentObj;
            IsRemoved = remove;
            BeforeChange = beforeChange;
        }
		
	}
}
