using System.Windows.Forms;
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing
{
    /// <summary>The window of one open dataflow: its canvas, titled by the flow's name with a mark while changed.</summary>
    public class DataflowEditorForm : Form, IFlowUIContainer
    {
        private CanvasControl canvasControl;
        private bool dirty;

        public DataflowEditorForm(DataflowEditingContext context)
        {
            Context = context;
            context.SetUIContainer(this);
            CanvasControl = context.Canvas;
            FlowType = "Dataflow";
            New = context.NewFlow;
            SetTitle();
            Activated += (sender, e) => context.OnGainedFocus();
        }

        public DataflowEditingContext Context { get; private set; }

        public IEditContextControl EditContextControl
        {
            get { return null; }
        }

        public CanvasControl CanvasControl
        {
            get { return canvasControl; }
            set
            {
                if (canvasControl != null)
                {
                    Controls.Remove(canvasControl);
                }
                canvasControl = value;
                canvasControl.Dock = DockStyle.Fill;
                Controls.Add(canvasControl);
            }
        }

        public string FlowID
        {
            get { return Context.FlowID; }
            set { Context.FlowID = value; }
        }

        public string FlowType { get; set; }

        public VersionHistory Version { get; set; }

        public bool Dirty
        {
            get { return dirty; }
            set
            {
                dirty = value;
                SetTitle();
            }
        }

        public bool New { get; set; }

        public void SetTitle()
        {
            Text = (string.IsNullOrEmpty(Context.FlowID) ? "New Dataflow" : Context.FlowID) + (dirty ? " *" : string.Empty);
        }
    }
}
