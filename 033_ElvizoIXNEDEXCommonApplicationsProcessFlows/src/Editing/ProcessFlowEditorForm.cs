using System.Windows.Forms;
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;

namespace Elvizo.IXNEDEX.Common.Applications.ProcessFlows.Editing
{
    /// <summary>The window of one open process flow: its canvas, titled by the flow's name with a mark while changed.</summary>
    public class ProcessFlowEditorForm : Form, IFlowUIContainer
    {
        private CanvasControl canvasControl;
        private bool dirty;

        public ProcessFlowEditorForm(ProcessFlowEditingContext context)
        {
            Context = context;
            context.SetUIContainer(this);
            CanvasControl = context.Canvas;
            FlowType = "ProcessFlow";
            New = context.NewFlow;
            SetTitle();
            Activated += (sender, e) => context.OnGainedFocus();
        }

        public ProcessFlowEditingContext Context { get; private set; }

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
            Text = (string.IsNullOrEmpty(Context.FlowID) ? "New Process Flow" : Context.FlowID) + (dirty ? " *" : string.Empty);
        }
    }
}
