using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.ProcessFlows.Events
{
    /// <summary>Tells the toolbox that a process flow is being edited, so that it shows the activities.</summary>
    public class ToolboxControlFilterEvent : AbstractEvent
    {
    }
}
