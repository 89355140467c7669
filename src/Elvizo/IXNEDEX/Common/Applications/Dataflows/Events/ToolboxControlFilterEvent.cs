using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.Dataflows;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Tells the toolbox that a dataflow of this type is being edited, so that it shows the palettes that the type uses.</summary>
    public class ToolboxControlFilterEvent : AbstractEvent
    {
        public ToolboxControlFilterEvent(DataflowType dataflowType)
        {
            DataflowType = dataflowType;
        }

        public DataflowType DataflowType { get; private set; }
    }
}
