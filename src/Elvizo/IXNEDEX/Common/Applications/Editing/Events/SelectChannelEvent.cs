/*
 * An AbstractEvent carrying a channel ID and a path, both stored without checks and still settable
 * after construction.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Events
{
    public class SelectChannelEvent : AbstractEvent
    {
        public string ChannelId { get; set; }

        public string Path { get; set; }

        public SelectChannelEvent(string channelId, string path)
        {
            ChannelId = channelId;
            Path = path;
        }
    }
}
