/*
 * Rename event with settable names and no canvas ID or object. Its names default to null, while
 * AbstractObjectRenamedEvent rejects null.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

namespace Elvizo.IXNEDEX.Controls.Canvas.Events
{
    public class NodeRenamedEvent : AbstractEvent, IRenamedEvent
    {
        #region IRenamedEvent Members

        public string NewName { get; set; }
        public string OldName { get; set; }

        #endregion
    }
}
