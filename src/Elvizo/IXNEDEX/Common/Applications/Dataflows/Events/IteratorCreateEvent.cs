using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Asks for an iterator to be made around the stage.</summary>
    public class IteratorCreateEvent : AbstractEvent
    {
        public IteratorCreateEvent(Stage stage)
        {
            Stage = stage;
        }

        public Stage Stage { get; private set; }
    }
}
