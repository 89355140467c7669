using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Asks the editor to put an inspection point on the channel.</summary>
    public class InspectionPointAddEvent : AbstractEvent
    {
        public InspectionPointAddEvent(Channel channel)
        {
            Channel = channel;
        }

        public Channel Channel { get; private set; }
    }
}
