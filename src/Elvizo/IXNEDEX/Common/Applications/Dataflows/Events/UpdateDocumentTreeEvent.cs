using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing;
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Asks the document tree to show the flow of the controller again.</summary>
    public class UpdateDocumentTreeEvent : AbstractEvent
    {
        public UpdateDocumentTreeEvent(DataflowController controller)
        {
            Controller = controller;
        }

        public DataflowController Controller { get; private set; }
    }
}
