using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.Managers.Views;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Tells that a stage, built-in or report was added to the open dataflow.</summary>
    public class DocumentNodeAddedEvent : AbstractEvent
    {
        public DocumentNodeAddedEvent(IViewable activeNode, string path)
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
