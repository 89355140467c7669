/*
 * Command event asking to rename one canvas object to NewName. It carries no canvas ID.
 */
using System;
using Elvizo.IXNEDEX.ApplicationShell;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
	public class RenameObjectEvent : AbstractCanvasObjectCommandEvent
	{
		private string newName;

        public string NewName
        {
            get
            {
                return this.newName;
            }
        }

        public RenameObjectEvent(ICanvasObject obj, string name)
            : base(obj)
        {
            // Only null is rejected, so an empty name is accepted here, unlike in
            // AbstractObjectRenamedEvent.CancelIfEmptyOrTaken.
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            this.newName = name;
        }
	}
}
