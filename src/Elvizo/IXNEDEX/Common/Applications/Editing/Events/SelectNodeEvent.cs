/*
 * An AbstractEvent naming a node; the name is stored without checks and stays settable.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Events
{
    public class SelectNodeEvent : AbstractEvent
    {
        public string NodeName { get; set; }

        public SelectNodeEvent(string nodeName)
        {
            this.NodeName = nodeName;
        }
    }
}
