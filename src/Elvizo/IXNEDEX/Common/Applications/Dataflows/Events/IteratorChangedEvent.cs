using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Tells that the stages of a process list changed.</summary>
    public class IteratorChangedEvent : AbstractEvent
    {
    }
}
