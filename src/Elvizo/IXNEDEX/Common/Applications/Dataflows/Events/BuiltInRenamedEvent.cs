using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Tells that the built-in input or output of the open dataflow was renamed.</summary>
    public class BuiltInRenamedEvent : AbstractEvent, IRenamedEvent
    {
        public BuiltInRenamedEvent(string oldName, string newName)
        {
            OldName = oldName;
            NewName = newName;
        }

        public string OldName { get; private set; }

        public string NewName { get; private set; }
    }
}
