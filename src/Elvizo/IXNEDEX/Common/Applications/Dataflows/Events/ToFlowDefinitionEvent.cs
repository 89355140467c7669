using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Asks the active editor for the definition of its flow; the handler fills Definition.</summary>
    public class ToFlowDefinitionEvent : AbstractEvent
    {
        public IFlowDefinition Definition { get; set; }
    }
}
