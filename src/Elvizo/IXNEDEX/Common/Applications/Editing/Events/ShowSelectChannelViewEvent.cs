/*
 * An AbstractEvent carrying only a channel ID, stored without checks and settable afterwards.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Events
{
    public class ShowSelectChannelViewEvent : AbstractEvent
    {
        public string ChannelId { get; set; }

        public ShowSelectChannelViewEvent(string channelId)
        {
            ChannelId = channelId;
        }
    }
}
