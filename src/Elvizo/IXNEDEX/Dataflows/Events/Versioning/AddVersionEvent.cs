using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;

namespace Elvizo.IXNEDEX.Dataflows.Events.Versioning
{
    /// <summary>Asks for a new version of the flow from its definition; the handler sets Version to the one made.</summary>
    public class AddVersionEvent : AbstractEvent
    {
        public AddVersionEvent(IFlowDefinition flowDefinition, string comment)
        {
            FlowDefinition = flowDefinition;
            Comment = comment;
        }

        public IFlowDefinition FlowDefinition { get; private set; }

        public string Comment { get; private set; }

        public VersionHistory Version { get; set; }
    }
}
