using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Events
{
    /// <summary>Asks the open dataflow's editor to inspect it again.</summary>
    public class RunInspectCurrentJobEvent : AbstractEvent
    {
    }
}
