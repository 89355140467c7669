using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Tells that a dataflow is about to be opened: its nodes are being made.</summary>
    public class BeforeOpenDataflowEvent : AbstractEvent
    {
    }
}
