using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Asks the editor to delete the channel from the flow and the canvas.</summary>
    public class RemoveChannelEvent : AbstractEvent
    {
        public RemoveChannelEvent(Channel channel)
        {
            Channel = channel;
        }

        public Channel Channel { get; private set; }
    }
}
