/*
 * Event that carries the inspection point to delete; the point is fixed at construction and its
 * setter is private, so handlers can read it but not replace it.
 */
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.InspectionPoint;
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Asks the editor to delete the inspection point.</summary>
    public class RemoveInspectionPointEvent : AbstractEvent
    {
        public RemoveInspectionPointEvent(InspectionPoint inspectionPoint)
        {
            InspectionPoint = inspectionPoint;
        }

        public InspectionPoint InspectionPoint { get; private set; }
    }
}
