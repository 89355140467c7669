using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.Managers.Views;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Tells that a stage, built-in or report was deleted from the open dataflow.</summary>
    public class DocumentNodeDeletedEvent : AbstractEvent
    {
        public DocumentNodeDeletedEvent(IViewable activeNode, string path)
        {
            ActiveNode = activeNode;
            Path = path;
        }

        /// <summary>The stage, built-in or report.</summary>
        public IViewable ActiveNode { get; private set; }

        /// <summary>The name of the embedded flow that holds it; null for the dataflow itself.</summary>
        public string Path { get; private set; }
    }
}
