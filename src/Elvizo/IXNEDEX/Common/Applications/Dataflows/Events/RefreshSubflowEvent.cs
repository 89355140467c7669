using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Asks for the user service's stage to be read again from the dataflow it runs.</summary>
    public class RefreshSubflowEvent : AbstractEvent
    {
        public RefreshSubflowEvent(Stage stage)
        {
            Stage = stage;
        }

        public Stage Stage { get; private set; }
    }
}
