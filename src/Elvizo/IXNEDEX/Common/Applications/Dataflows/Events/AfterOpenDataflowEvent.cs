using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Tells that a dataflow was opened.</summary>
    public class AfterOpenDataflowEvent : AbstractEvent
    {
    }
}
