/*
 * Window of one open process flow, tied both ways to its editing context.
 */
using Elvizo.IXNEDEX.Common.Applications.Editing;

namespace Elvizo.IXNEDEX.Common.Applications.ProcessFlows.Editing
{
    /// <summary>The window of one open process flow.</summary>
    public class ProcessFlowEditorForm : FlowEditorForm
    {
        public ProcessFlowEditorForm(ProcessFlowEditingContext context)
            : base(context, context.Canvas, "ProcessFlow", "New Process Flow")
        {
            Context = context;
            // The context gets a back-reference to the window that hosts it.
            context.SetUIContainer(this);
        }

        public ProcessFlowEditingContext Context { get; private set; }
    }
}
