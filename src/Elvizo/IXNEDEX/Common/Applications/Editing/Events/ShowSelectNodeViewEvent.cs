/*
 * An AbstractEvent carrying only a node name, stored without checks and settable afterwards.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Events
{
    public class ShowSelectNodeViewEvent : AbstractEvent
    {
        public string NodeName { get; set; }

        public ShowSelectNodeViewEvent(string nodeName)
        {
            this.NodeName = nodeName;
        }
    }
}
