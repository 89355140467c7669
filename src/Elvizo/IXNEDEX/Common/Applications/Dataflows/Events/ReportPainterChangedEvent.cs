/*
 * Event that carries the report whose look changed; it is set once at construction and is
 * read-only to handlers.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.Dataflows.Reports;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Tells that the look of a report changed.</summary>
    public class ReportPainterChangedEvent : AbstractEvent
    {
        public ReportPainterChangedEvent(Report reportNode)
        {
            ReportNode = reportNode;
        }

        public Report ReportNode { get; private set; }
    }
}
