using System;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.Common.Applications.Editing.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Tells that a dataflow was saved to the server, by its id.</summary>
    public class DataflowSavedEvent : AbstractEvent, IFlowSavedEvent
    {
        public DataflowSavedEvent(string dataflowID)
        {
            if (string.IsNullOrEmpty(dataflowID))
            {
                throw new ArgumentNullException("dataflowID");
            }
            FlowID = dataflowID;
        }

        public string FlowID { get; private set; }
    }
}
