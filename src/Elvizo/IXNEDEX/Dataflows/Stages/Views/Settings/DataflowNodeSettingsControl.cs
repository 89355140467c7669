using System.Windows.Forms;

namespace Elvizo.IXNEDEX.Dataflows.Stages.Views.Settings
{
    /// <summary>
    /// Hosts the settings control of a dataflow node (or of an activity), filling it, at least as
    /// large as the hosted control's minimum size.
    /// </summary>
    public class DataflowNodeSettingsControl : UserControl
    {
        private Control innerControl;

        /// <summary>The hosted control; set to null to take it out.</summary>
        public Control InnerControl
        {
            get { return innerControl; }
            set
            {
                if (innerControl != null)
                {
                    Controls.Remove(innerControl);
                }

                innerControl = value;
                if (innerControl != null)
                {
                    Size = innerControl.Size;
                    MinimumSize = innerControl.MinimumSize;
                    innerControl.Dock = DockStyle.Fill;
                    Controls.Add(innerControl);
                }
            }
        }
    }
}
