using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Asks the open editor of the flow to take this definition (a promoted version) in place of its own.</summary>
    public class UpdateFlowDefinitionEvent : AbstractEvent
    {
        public UpdateFlowDefinitionEvent(IFlowDefinition definition)
        {
            Definition = definition;
        }

        public IFlowDefinition Definition { get; private set; }
    }
}
