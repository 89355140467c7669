/*
 * Reports a rename of a canvas object with its old and new names. It adds a Cancel flag that a
 * handler can set. Both names must be non-null, but an empty string passes the constructor.
 * CancelIfEmptyOrTaken lets a handler reject empty or already used names in one call.
 */
using System;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class AbstractObjectRenamedEvent : AbstractCanvasObjectEvent, IRenamedEvent
    {
        private string oldName;
        private string newName;
        /// <summary>
        /// False until a handler or CancelIfEmptyOrTaken sets it.
        /// </summary>
        private bool cancel;

        public AbstractObjectRenamedEvent(string id, ICanvasObject obj, string oldNm, string newNm)
            : base(id, obj)
        {
            if (oldNm == null)
            {
                throw new ArgumentNullException("oldNm");
            }
            if (newNm == null)
            {
                throw new ArgumentNullException("newNm");
            }
            this.oldName = oldNm;
            this.newName = newNm;
        }

        #region IRenamedEvent Members

        public string OldName
        {
            get
            {
                return this.oldName;
            }
        }

        public string NewName
        {
            get
            {
                return this.newName;
            }
        }

        #endregion

        #region ICancellableEvent Members

        public bool Cancel
        {
            get
            {
                return this.cancel;
            }
            set
            {
                this.cancel = value;
            }
        }

        #endregion

        /// <summary>Cancels a rename to an empty name or to a taken one (the canvas then keeps the old name); tells whether the rename is cancelled.</summary>
        public bool CancelIfEmptyOrTaken(Predicate<string> taken)
        {
            // The empty check comes first, so taken is only called with a non-empty name. NewName
            // "" cancels without calling taken, and "A" with taken("A") true cancels. Any other
            // name leaves Cancel unchanged.
            if (string.IsNullOrEmpty(NewName) || taken(NewName))
            {
                Cancel = true;
            }
            // Returns the current flag, so a cancel set earlier by another handler also yields
            // true.
            return Cancel;
        }
    }
}
