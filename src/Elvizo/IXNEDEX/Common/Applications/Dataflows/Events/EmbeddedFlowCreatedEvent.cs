using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Tells that stages were grouped into an embedded flow, by the name of its stage.</summary>
    public class EmbeddedFlowCreatedEvent : AbstractEvent
    {
        public EmbeddedFlowCreatedEvent(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
