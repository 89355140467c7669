using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Flows.FlowAccess;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.Opening
{
    /// <summary>
    /// Opens a dataflow of the server as the dataflow editor does, in its window, not shown: the
    /// Versions pane puts its canvas on the flow's window.
    /// </summary>
    public class DataflowOpenHelper
    {
        private readonly DataflowEditor editor;

        public DataflowOpenHelper(DataflowEditor editor)
        {
            this.editor = editor;
        }

        public IEditingContext OpenDataflow(DataflowDefinition definition, IFlowAccessMode accessMode)
        {
            DataflowEditingContext context = editor.CreateContext(definition, accessMode);
            new DataflowEditorForm(context);
            return context;
        }
    }
}
