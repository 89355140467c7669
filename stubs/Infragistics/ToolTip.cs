// Stand-in for the Infragistics library: the tooltip manager, built on the Windows Forms ToolTip.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolTip
{
    /// <summary>A tooltip's text, image, title and whether it is shown.</summary>
    public class UltraToolTipInfo
    {
        public UltraToolTipInfo(string toolTipText, ToolTipImage toolTipImage, string toolTipTitle, DefaultableBoolean enabled)
        {
            ToolTipText = toolTipText;
            ToolTipImage = toolTipImage;
            ToolTipTitle = toolTipTitle;
            Enabled = enabled;
        }

        public string ToolTipText { get; set; }
        public ToolTipImage ToolTipImage { get; set; }
        public string ToolTipTitle { get; set; }
        public DefaultableBoolean Enabled { get; set; }
    }

    /// <summary>Keeps a tooltip per control and shows it at a screen point until hidden.</summary>
    public class UltraToolTipManager : Component
    {
        private readonly ToolTip tip = new ToolTip();
        private readonly System.Collections.Generic.Dictionary<Control, UltraToolTipInfo> infos = new System.Collections.Generic.Dictionary<Control, UltraToolTipInfo>();
        private Control shownOn;

        public UltraToolTipManager() { }

        public UltraToolTipManager(IContainer container) { container?.Add(this); }

        public Control ContainingControl { get; set; }
        /// <summary>
        /// Only stored: every tip looks like a plain Windows Forms tooltip, whereas Infragistics
        /// draws it in the chosen style.
        /// </summary>
        public ToolTipDisplayStyle DisplayStyle { get; set; }

        public void SetUltraToolTip(Control control, UltraToolTipInfo info) { infos[control] = info; }

        public UltraToolTipInfo GetUltraToolTip(Control control) { UltraToolTipInfo info; return infos.TryGetValue(control, out info) ? info : null; }

        /// <summary>
        /// autoHide is ignored here, whereas Infragistics hides the tip by itself when it is true.
        /// </summary>
        public void ShowToolTip(Control control, bool autoHide, Point screenPoint)
        {
            UltraToolTipInfo info = GetUltraToolTip(control);
            if (info == null || info.Enabled == DefaultableBoolean.False || string.IsNullOrEmpty(info.ToolTipText)) return;
            HideToolTip();
            tip.ToolTipTitle = info.ToolTipTitle ?? "";
            tip.ToolTipIcon = info.ToolTipImage == ToolTipImage.Info ? ToolTipIcon.Info : info.ToolTipImage == ToolTipImage.Warning ? ToolTipIcon.Warning : info.ToolTipImage == ToolTipImage.Error ? ToolTipIcon.Error : ToolTipIcon.None;
            tip.Show(info.ToolTipText, control, control.PointToClient(screenPoint));
            shownOn = control;
        }

        public void HideToolTip()
        {
            if (shownOn != null) tip.Hide(shownOn);
            shownOn = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) tip.Dispose();
            base.Dispose(disposing);
        }
    }
}
