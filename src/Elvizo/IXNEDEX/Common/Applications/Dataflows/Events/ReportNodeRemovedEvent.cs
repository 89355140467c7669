using Elvizo.IXNEDEX.Dataflows.Reports;
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Asks the editor to delete the report; the document tree drops it too.</summary>
    public class ReportNodeRemovedEvent : AbstractEvent
    {
        public ReportNodeRemovedEvent(Report reportNode)
        {
            ReportNode = reportNode;
        }

        public Report ReportNode { get; private set; }
    }
}
