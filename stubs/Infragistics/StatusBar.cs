// Stand-in for the Infragistics library: status bar built on a StatusStrip whose panels are status labels.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinStatusBar
{
    public enum PanelSizingMode { Automatic, Autosize, Spring }
    public enum PanelStyle { Text, StandardEmbossed }
    public enum ViewStyle { Default, Office2007 }

    public delegate void PanelClickEventHandler(object sender, PanelClickEventArgs e);

    public class PanelClickEventArgs : EventArgs
    {
        internal PanelClickEventArgs(UltraStatusPanel panel) { Panel = panel; }
        public UltraStatusPanel Panel { get; private set; }
    }

    /// <summary>A panel of the status bar: text, image, tooltip; its width is fixed (Automatic), fitted (Autosize) or the rest (Spring).</summary>
    public class UltraStatusPanel
    {
        internal readonly ToolStripStatusLabel Label = new ToolStripStatusLabel { TextAlign = ContentAlignment.MiddleLeft };
        private Appearance appearance;
        private PanelSizingMode sizingMode;
        private PanelStyle style;
        private int width = 100;
        private bool visible = true;

        public UltraStatusPanel()
        {
            Appearance = new Appearance();
        }

        public string Key { get; set; }
        public string Text { get { return Label.Text; } set { Label.Text = value; } }
        public string ToolTipText { get { return Label.ToolTipText; } set { Label.ToolTipText = value; } }
        public Size Padding { set { Label.Padding = new Padding(value.Width, value.Height, value.Width, value.Height); } }
        public int Width { get { return width; } set { width = value; Update(); } }
        public PanelSizingMode SizingMode { get { return sizingMode; } set { sizingMode = value; Update(); } }
        public PanelStyle Style { get { return style; } set { style = value; Update(); } }
        public bool Visible { get { return visible; } set { visible = value; Label.Visible = value; } }

        public Appearance Appearance
        {
            get { return appearance; }
            set
            {
                if (appearance != null) appearance.Changed -= OnAppearanceChanged;
                appearance = value ?? new Appearance();
                appearance.Changed += OnAppearanceChanged;
                Update();
            }
        }

        private void OnAppearanceChanged(object sender, EventArgs e) { Update(); }

        private void Update()
        {
            Label.Spring = sizingMode == PanelSizingMode.Spring;
            Label.AutoSize = sizingMode != PanelSizingMode.Automatic;
            if (!Label.AutoSize) Label.Width = width;
            Label.BorderSides = style == PanelStyle.StandardEmbossed ? ToolStripStatusLabelBorderSides.All : ToolStripStatusLabelBorderSides.None;
            Label.BorderStyle = Border3DStyle.Etched;
            Label.Image = appearance.Picture;
            Label.ImageAlign = appearance.ImageAlign;
        }
    }

    public class StatusPanelsCollection
    {
        private readonly UltraStatusBar bar;

        internal StatusPanelsCollection(UltraStatusBar bar) { this.bar = bar; }

        public void AddRange(UltraStatusPanel[] panels)
        {
            foreach (UltraStatusPanel panel in panels)
            {
                panel.Label.Click += (s, e) => bar.RaisePanelClick(panel);
                bar.Items.Add(panel.Label);
            }
        }
    }

    /// <summary>A status bar (StatusStrip) of panels; a click on a panel raises PanelClick with it.</summary>
    public class UltraStatusBar : StatusStrip
    {
        public UltraStatusBar()
        {
            Panels = new StatusPanelsCollection(this);
            ShowItemToolTips = true;
            AutoSize = false;
            Height = 23;
        }

        public StatusPanelsCollection Panels { get; private set; }
        /// <summary>
        /// BorderStyle and ViewStyle are only stored and change nothing in this stub. In
        /// Infragistics they set the bar's border and its drawing style.
        /// </summary>
        public UIElementBorderStyle BorderStyle { get; set; }
        public ViewStyle ViewStyle { get; set; }

        public event PanelClickEventHandler PanelClick;

        protected virtual void OnPanelClick(PanelClickEventArgs e) { PanelClick?.Invoke(this, e); }

        internal void RaisePanelClick(UltraStatusPanel panel) { OnPanelClick(new PanelClickEventArgs(panel)); }
    }
}
