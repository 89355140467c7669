using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Tells that a stage or report of the open dataflow was renamed.</summary>
    public class DataflowNodeRenamedEvent : AbstractEvent
    {
        public DataflowNodeRenamedEvent(string oldName, string newName)
        {
            OldName = oldName;
            NewName = newName;
        }

        public string OldName { get; private set; }

        public string NewName { get; private set; }
    }
}
