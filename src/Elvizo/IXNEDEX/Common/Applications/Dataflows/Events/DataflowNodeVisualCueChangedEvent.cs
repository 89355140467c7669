using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Validation;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Carries validation results for the open editor to mark its nodes with.</summary>
    public class DataflowNodeVisualCueChangedEvent : AbstractEvent
    {
        public DataflowNodeVisualCueChangedEvent(FlowValidationResults validationResults)
        {
            ValidationResults = validationResults;
        }

        public FlowValidationResults ValidationResults { get; private set; }
    }
}
