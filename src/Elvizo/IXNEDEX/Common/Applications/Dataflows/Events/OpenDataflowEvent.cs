using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Asks for the saved dataflow with the ID (the one a user service runs) to be opened in an editor.</summary>
    public class OpenDataflowEvent : AbstractEvent
    {
        public OpenDataflowEvent(string dataflowId)
        {
            DataflowID = dataflowId;
        }

        public string DataflowID { get; private set; }
    }
}
