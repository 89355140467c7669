using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Asks the document tree to show no dataflow.</summary>
    public class DocumentTreeClearEvent : AbstractEvent
    {
    }
}
