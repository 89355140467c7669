using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Tells that the canvas of an embedded flow became the active one; the document tree follows that canvas's selection.</summary>
    public class UpdateEmbeddedTreeEvent : AbstractEvent
    {
        public UpdateEmbeddedTreeEvent(DataflowController controller, string name)
        {
            Controller = controller;
            Name = name;
        }

        /// <summary>The controller of the embedded flow's canvas.</summary>
        public DataflowController Controller { get; private set; }

        /// <summary>The name of the embedded-flow stage.</summary>
        public string Name { get; private set; }
    }
}
