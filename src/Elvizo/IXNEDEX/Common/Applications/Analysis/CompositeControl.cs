using System.Windows.Forms;

namespace Elvizo.IXNEDEX.Common.Applications.Analysis
{
    /// <summary>
    /// A tool's session control above the tool's own control, which takes the rest.
    /// </summary>
    public class CompositeControl : Control
    {
        public CompositeControl(Control sessionControl, Control toolControl)
        {
            toolControl.Dock = DockStyle.Fill;
            sessionControl.Dock = DockStyle.Top;
            Controls.Add(toolControl);
            Controls.Add(sessionControl);
        }
    }
}
