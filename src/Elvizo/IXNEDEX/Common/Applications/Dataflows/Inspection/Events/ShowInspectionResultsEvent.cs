using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Events
{
    /// <summary>Asks for the inspection results of the stage in the dataflow to be shown.</summary>
    public class ShowInspectionResultsEvent : AbstractEvent
    {
        public ShowInspectionResultsEvent(string dataflowId, string stageName)
        {
            DataflowID = dataflowId;
            StageName = stageName;
        }

        public string DataflowID { get; private set; }

        public string StageName { get; private set; }
    }
}
