// Stand-in for the Infragistics library: tabbed MDI manager that shows the MDI children as tabs of a TabControl strip on the MDI parent.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabs;

namespace Infragistics.Win.UltraWinTabs
{
    public enum TabCloseButtonLocation { None, HeaderArea }
}

namespace Infragistics.Win.UltraWinTabbedMdi
{
    public delegate void MdiTabEventHandler(object sender, MdiTabEventArgs e);
    public delegate void CancelableMdiTabEventHandler(object sender, CancelableMdiTabEventArgs e);

    public class MdiTabEventArgs : EventArgs
    {
        internal MdiTabEventArgs(MdiTab tab) { Tab = tab; }
        public MdiTab Tab { get; private set; }
    }

    public class CancelableMdiTabEventArgs : CancelEventArgs
    {
        internal CancelableMdiTabEventArgs(MdiTab tab) { Tab = tab; }
        public MdiTab Tab { get; private set; }
    }

    /// <summary>The tab of one MDI child form.</summary>
    public class MdiTab
    {
        internal readonly TabPage Page;

        internal MdiTab(Form form)
        {
            Form = form;
            Page = new TabPage(form.Text) { Tag = this };
        }

        public Form Form { get; private set; }

        public void Activate() { Form.Activate(); }
    }

    public class MdiTabSettings
    {
        private readonly UltraTabbedMdiManager manager;
        private Appearance active;

        internal MdiTabSettings(UltraTabbedMdiManager manager) { this.manager = manager; }

        public Appearance ActiveTabAppearance
        {
            get { return active; }
            set { active = value; manager.Redraw(); }
        }
    }

    public class MdiTabGroupSettings
    {
        private readonly UltraTabbedMdiManager manager;
        private TabCloseButtonLocation closeButtonLocation;

        internal MdiTabGroupSettings(UltraTabbedMdiManager manager) { this.manager = manager; }

        public TabCloseButtonLocation CloseButtonLocation
        {
            get { return closeButtonLocation; }
            set { closeButtonLocation = value; manager.Redraw(); }
        }
    }

    /// <summary>
    /// Shows each visible MDI child of MdiParent as a borderless window filling the MDI client, with a tab
    /// in a strip above it; a click on a tab activates its form, the close button closes the active one.
    /// </summary>
    public class UltraTabbedMdiManager : Component, ISupportInitialize
    {
        private readonly List<MdiTab> tabs = new List<MdiTab>();
        private Form parent;
        private MdiClient client;
        private Panel strip;
        private TabControl tabControl;
        private Button closeButton;
        private MdiTab current, clicked;
        private int quiet;

        public UltraTabbedMdiManager()
        {
            TabSettings = new MdiTabSettings(this);
            TabGroupSettings = new MdiTabGroupSettings(this);
        }

        /// <summary>
        /// These five properties are only stored, and nothing in this stub reads them. So there is
        /// always one horizontal strip of tabs and no creation filter, whereas in Infragistics they
        /// shape the tab groups and how tab elements are created and drawn.
        /// </summary>
        public bool AllowVerticalTabGroups { get; set; }
        public AlphaBlendMode AlphaBlendMode { get; set; }
        public int MaxTabGroups { get; set; }
        public Orientation Orientation { get; set; }
        public MdiTabSettings TabSettings { get; private set; }
        public MdiTabGroupSettings TabGroupSettings { get; private set; }
        public IUIElementCreationFilter CreationFilter { get; set; }

        public Form MdiParent
        {
            get { return parent; }
            set
            {
                parent = value;
                if (parent != null && strip == null) Attach();
            }
        }

        public event MdiTabEventHandler InitializeTab;
        public event CancelableMdiTabEventHandler TabSelecting;
        public event MdiTabEventHandler TabSelected;
        public event CancelableMdiTabEventHandler TabClosing;
        public event MdiTabEventHandler TabClosed;

        protected virtual void OnInitializeTab(MdiTabEventArgs e) { InitializeTab?.Invoke(this, e); }
        protected virtual void OnTabSelecting(CancelableMdiTabEventArgs e) { TabSelecting?.Invoke(this, e); }
        protected virtual void OnTabSelected(MdiTabEventArgs e) { TabSelected?.Invoke(this, e); }
        protected virtual void OnTabClosing(CancelableMdiTabEventArgs e) { TabClosing?.Invoke(this, e); }
        protected virtual void OnTabClosed(MdiTabEventArgs e) { TabClosed?.Invoke(this, e); }

        public MdiTab TabFromForm(Form form) { return tabs.FirstOrDefault(t => t.Form == form); }

        /// <summary>
        /// Both are empty in this stub. The strip is built as soon as MdiParent is set.
        /// </summary>
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        private void Attach()
        {
            if (!parent.IsMdiContainer) parent.IsMdiContainer = true;
            client = parent.Controls.OfType<MdiClient>().First();
            tabControl = new TabControl { Dock = DockStyle.Fill, DrawMode = TabDrawMode.OwnerDrawFixed };
            tabControl.DrawItem += DrawTab;
            tabControl.Selecting += (s, e) =>
            {
                MdiTab tab = e.TabPage?.Tag as MdiTab;
                if (quiet > 0 || tab == null || tab == current) return;
                CancelableMdiTabEventArgs args = new CancelableMdiTabEventArgs(tab);
                OnTabSelecting(args);
                e.Cancel = args.Cancel;
                if (!args.Cancel) clicked = tab;
            };
            tabControl.Selected += (s, e) =>
            {
                MdiTab tab = e.TabPage?.Tag as MdiTab;
                if (quiet == 0 && tab != null && tab != current) tab.Form.Activate();
            };
            closeButton = new Button { Dock = DockStyle.Right, Width = 22, Text = "x", FlatStyle = FlatStyle.Flat, TabStop = false };
            closeButton.FlatAppearance.BorderSize = 0;
            closeButton.Click += (s, e) => current?.Form.Close();
            strip = new Panel { Dock = DockStyle.Top, Height = 24, Visible = false };
            strip.Controls.Add(tabControl);
            strip.Controls.Add(closeButton);
            parent.Controls.Add(strip);
            strip.BringToFront();
            client.BringToFront();
            client.ControlAdded += (s, e) => { Form form = e.Control as Form; if (form != null) Adopt(form); };
            client.Resize += (s, e) => { foreach (MdiTab tab in tabs) Fit(tab.Form); };
            parent.MdiChildActivate += (s, e) => OnChildActivated();
            foreach (Form form in parent.MdiChildren) Adopt(form);
            Redraw();
        }

        private void Adopt(Form form)
        {
            form.FormBorderStyle = FormBorderStyle.None;
            form.ControlBox = false;
            form.VisibleChanged += (s, e) => { if (form.Visible) EnsureTab(form); };
            form.TextChanged += (s, e) => { MdiTab tab = TabFromForm(form); if (tab != null) tab.Page.Text = form.Text; };
            form.FormClosing += (s, e) =>
            {
                MdiTab tab = TabFromForm(form);
                if (tab == null) return;
                CancelableMdiTabEventArgs args = new CancelableMdiTabEventArgs(tab);
                OnTabClosing(args);
                if (args.Cancel) e.Cancel = true;
            };
            form.FormClosed += (s, e) => RemoveTab(form);
            if (form.Visible) EnsureTab(form);
        }

        private void Fit(Form form)
        {
            if (form.WindowState != FormWindowState.Normal) form.WindowState = FormWindowState.Normal;
            form.Bounds = new Rectangle(Point.Empty, client.ClientSize);
        }

        private MdiTab EnsureTab(Form form)
        {
            MdiTab tab = TabFromForm(form);
            if (tab != null || form.IsDisposed) return tab;
            tab = new MdiTab(form);
            tabs.Add(tab);
            Fit(form);
            quiet++;
            try { tabControl.TabPages.Add(tab.Page); }
            finally { quiet--; }
            strip.Visible = true;
            OnInitializeTab(new MdiTabEventArgs(tab));
            return tab;
        }

        private void RemoveTab(Form form)
        {
            MdiTab tab = TabFromForm(form);
            if (tab == null) return;
            tabs.Remove(tab);
            if (current == tab) current = null;
            quiet++;
            try { tabControl.TabPages.Remove(tab.Page); }
            finally { quiet--; }
            strip.Visible = tabs.Count > 0;
            OnTabClosed(new MdiTabEventArgs(tab));
            if (parent.IsHandleCreated) parent.BeginInvoke((Action)OnChildActivated);
        }

        private void OnChildActivated()
        {
            Form form = parent.ActiveMdiChild;
            if (form == null || form.IsDisposed || !form.Visible) return;
            MdiTab tab = EnsureTab(form);
            if (tab == current) return;
            if (clicked != tab)
            {
                CancelableMdiTabEventArgs args = new CancelableMdiTabEventArgs(tab);
                OnTabSelecting(args);
                if (args.Cancel && current != null)
                {
                    current.Form.Activate();
                    return;
                }
            }
            clicked = null;
            current = tab;
            quiet++;
            try { tabControl.SelectedTab = tab.Page; }
            finally { quiet--; }
            Redraw();
            OnTabSelected(new MdiTabEventArgs(tab));
        }

        internal void Redraw()
        {
            if (strip == null) return;
            closeButton.Visible = TabGroupSettings.CloseButtonLocation == TabCloseButtonLocation.HeaderArea;
            tabControl.Invalidate();
        }

        private void DrawTab(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= tabControl.TabPages.Count) return;
            TabPage page = tabControl.TabPages[e.Index];
            // Only the bold flag of ActiveTabAppearance's font is honoured, and only for the
            // selected tab. Its colours, images and other settings are ignored, unlike
            // Infragistics, which applies the whole appearance to the active tab.
            Appearance active = TabSettings.ActiveTabAppearance;
            bool bold = e.Index == tabControl.SelectedIndex && active != null && active.FontData.IsBold;
            using (Font font = new Font(e.Font, bold ? FontStyle.Bold : FontStyle.Regular))
            {
                TextRenderer.DrawText(e.Graphics, page.Text, font, e.Bounds, SystemColors.ControlText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }
    }
}
