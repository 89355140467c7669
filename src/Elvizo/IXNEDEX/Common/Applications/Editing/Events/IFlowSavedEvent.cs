/*
 * Common read-only FlowID for saved-flow events such as ProcessFlowSavedEvent.
 */
namespace Elvizo.IXNEDEX.Common.Applications.Editing.Events
{
    public interface IFlowSavedEvent
    {
        string FlowID { get; } 
    }
}
