/*
 * Wraps one DataflowEditingContext in a window, passing its canvas and titles to the base form and
 * registering the window as the context's UI container.
 */
using Elvizo.IXNEDEX.Common.Applications.Editing;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing
{
    /// <summary>The window of one open dataflow.</summary>
    public class DataflowEditorForm : FlowEditorForm
    {
        public DataflowEditorForm(DataflowEditingContext context)
            : base(context, context.Canvas, "Dataflow", "New Dataflow")
        {
            Context = context;
            context.SetUIContainer(this);
        }

        public DataflowEditingContext Context { get; private set; }
    }
}
