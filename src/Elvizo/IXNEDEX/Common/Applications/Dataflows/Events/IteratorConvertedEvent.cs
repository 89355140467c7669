using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Tells that stages were converted into a process list (or back).</summary>
    public class IteratorConvertedEvent : AbstractEvent
    {
    }
}
