/*
 * Base window for an open flow. It docks the given canvas to fill the form and takes its title
 * from the context's flow ID, adding " *" while Dirty is set. Activating the window calls the
 * context's OnGainedFocus. It serves as its own edit-context control, so the navigation-bar
 * members of that interface accept calls and do nothing.
 */
using System;
using System.Windows.Forms;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;

namespace Elvizo.IXNEDEX.Common.Applications.Editing
{
    /// <summary>The window of one open flow of either kind: its canvas, titled by the flow's name with a mark while changed.</summary>
    public abstract class FlowEditorForm : Form, IFlowUIContainer, IEditContextControl
    {
        private readonly EditingContext context;
        private readonly string newTitle;
        private CanvasControl canvasControl;
        /// <summary>
        /// Backs Dirty and is read by SetTitle; setting it through the property keeps the title in
        /// step.
        /// </summary>
        private bool dirty;

        /// <param name="newTitle">The title while the flow has no name yet.</param>
        protected FlowEditorForm(EditingContext context, CanvasControl canvas, string flowType, string newTitle)
        {
            this.context = context;
            this.newTitle = newTitle;
            CanvasControl = canvas;
            FlowType = flowType;
            // Copied once from the context here; later changes to the context's NewFlow are not
            // picked up.
            New = context.NewFlow;
            SetTitle();
            Activated += (sender, e) => context.OnGainedFocus();
        }

        /// <summary>The window is its own edit-context control: embedded flows open in windows of their own, so it has no navigation bar.</summary>
        public IEditContextControl EditContextControl
        {
            get { return this; }
        }

        public string Id { get; set; }

        public IDataflowNode[] DataflowNodes { get; set; }

        public bool HasEmbeddedFlow { get; set; }

        public string SelectedFlow { get; set; }

        public BreadCrumbNode SelectedBreadCrumbNode { get; set; }

        /// <summary>
        /// Handlers are discarded, and the window never raises this event.
        /// </summary>
        event EventHandler IEditContextControl.NavigationBarSelectedLocationChanged
        {
            add { }
            remove { }
        }

        void IEditContextControl.ResetLocations()
        {
        }

        void IEditContextControl.ResetAllLocations()
        {
        }

        void IEditContextControl.SetNavigationBarSelection(string name)
        {
        }

        public CanvasControl CanvasControl
        {
            get { return canvasControl; }
            // Any old canvas is taken off the form before the new one is docked. The value must
            // not be null, because its Dock is set right away.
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
            get { return context.FlowID; }
            set { context.FlowID = value; }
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
            // Example: with FlowID "Orders" and dirty set, the title is "Orders *"; with no FlowID
            // yet, the title is newTitle alone.
            Text = (string.IsNullOrEmpty(context.FlowID) ? newTitle : context.FlowID) + (dirty ? " *" : string.Empty);
        }
    }
}
