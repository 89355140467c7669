// Stand-in for the Infragistics library: tab control built on a TabControl whose tabs (by key) own tab pages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabControl
{
    public enum UltraTabControlStyle { Default, Flat, PropertyPage, Excel, VisualStudio }

    public delegate void SelectedTabChangingEventHandler(object sender, SelectedTabChangingEventArgs e);
    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

    /// <summary>A tab about to be selected; Cancel keeps the current one.</summary>
    public class SelectedTabChangingEventArgs : CancelEventArgs
    {
        internal SelectedTabChangingEventArgs(UltraTab tab) { Tab = tab; }
        public UltraTab Tab { get; private set; }
    }

    public class SelectedTabChangedEventArgs : EventArgs
    {
        internal SelectedTabChangedEventArgs(UltraTab previous, UltraTab tab) { PreviousSelectedTab = previous; Tab = tab; }
        public UltraTab PreviousSelectedTab { get; private set; }
        public UltraTab Tab { get; private set; }
    }

    /// <summary>The page that holds one tab's controls.</summary>
    public class UltraTabPageControl : TabPage
    {
        public UltraTab Tab { get; internal set; }
    }

    /// <summary>The page of controls shared by all tabs; the stand-in keeps it out of view.</summary>
    public class UltraTabSharedControlsPage : Panel
    {
        /// <summary>
        /// In Infragistics the controls on this page show on every tab. Here the page stays hidden,
        /// and PageCollection records it as SharedControlsPage instead of adding it as a child, so
        /// its controls never appear.
        /// </summary>
        public UltraTabSharedControlsPage() { Visible = false; }
    }

    /// <summary>A tab: key, text, its page; a disabled tab can't be selected, a hidden one is taken off the strip.</summary>
    public class UltraTab
    {
        private string text;
        private bool enabled = true, visible = true;
        private UltraTabPageControl page;
        internal UltraTabControl Control;

        public UltraTab() { }
        public UltraTab(string key, string text) { Key = key; Text = text; }

        public string Key { get; set; }
        public object Tag { get; set; }
        public string ForceApplyResources { get; set; }
        public int Index { get { return Control == null ? -1 : Control.Tabs.List.IndexOf(this); } }
        public bool Selected { get { return Control != null && Control.SelectedTab == this; } set { if (value && Control != null) Control.SelectedTab = this; } }

        public string Text
        {
            get { return text; }
            set { text = value; if (page != null) page.Text = value; }
        }

        public UltraTabPageControl TabPage
        {
            get
            {
                if (page == null) TabPage = new UltraTabPageControl();
                return page;
            }
            set
            {
                page = value;
                page.Tab = this;
                if (text != null) page.Text = text; else text = page.Text;
                Control?.Sync();
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; if (page != null) page.Enabled = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Control?.Sync(); }
        }
    }

    public class UltraTabsCollection : IEnumerable<UltraTab>
    {
        internal readonly List<UltraTab> List = new List<UltraTab>();
        private readonly UltraTabControl owner;

        internal UltraTabsCollection(UltraTabControl owner) { this.owner = owner; }

        public int Count { get { return List.Count; } }
        public UltraTab this[int index] { get { return List[index]; } }
        public UltraTab this[string key] { get { return List.FirstOrDefault(t => t.Key == key); } }

        public bool Exists(string key) { return this[key] != null; }

        public UltraTab Add(string key, string text)
        {
            UltraTab tab = new UltraTab(key, text);
            Add(tab);
            return tab;
        }

        public UltraTab Add(string key) { return Add(key, key); }

        public void AddRange(UltraTab[] tabs) { foreach (UltraTab tab in tabs) Add(tab); }

        public void Remove(UltraTab tab) { List.Remove(tab); tab.Control = null; owner.Sync(); }

        private void Add(UltraTab tab)
        {
            tab.Control = owner;
            List.Add(tab);
            owner.Sync();
        }

        public IEnumerator<UltraTab> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A tab control: its visible tabs' pages are the TabControl's pages, in tab order; selection raises SelectedTabChanging (cancellable) and SelectedTabChanged.</summary>
    public class UltraTabControl : TabControl, ISupportInitialize
    {
        private bool syncing;
        private UltraTab previous;

        public UltraTabControl() { Tabs = new UltraTabsCollection(this); }

        public event SelectedTabChangingEventHandler SelectedTabChanging;
        public event SelectedTabChangedEventHandler SelectedTabChanged;

        public UltraTabsCollection Tabs { get; private set; }
        public UltraTabSharedControlsPage SharedControlsPage { get; set; }
        /// <summary>
        /// Style, UseFlatMode and UseOsThemes are only stored, and nothing in this stub reads them.
        /// In Infragistics they select how the tabs are drawn.
        /// </summary>
        public UltraTabControlStyle Style { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }

        public UltraTab SelectedTab
        {
            get { return (base.SelectedTab as UltraTabPageControl)?.Tab; }
            set { if (value != null && value.Visible) base.SelectedTab = value.TabPage; }
        }

        public UltraTab ActiveTab { get { return SelectedTab; } set { SelectedTab = value; } }

        /// <summary>
        /// BeginUpdate and EndUpdate only suspend and resume layout in this stub. In Infragistics
        /// they also hold off painting until EndUpdate.
        /// </summary>
        public void BeginUpdate() { SuspendLayout(); }
        public void EndUpdate() { ResumeLayout(true); }
        public void BeginInit() { }
        public void EndInit() { Sync(); }

        /// <summary>Puts the pages of the visible tabs on the strip in tab order.</summary>
        internal void Sync()
        {
            if (syncing) return;
            syncing = true;
            try
            {
                UltraTab selected = SelectedTab;
                List<TabPage> wanted = Tabs.Where(t => t.Visible).Select(t => (TabPage)t.TabPage).ToList();
                List<TabPage> others = TabPages.Cast<TabPage>().Where(p => !wanted.Contains(p) && ((p as UltraTabPageControl)?.Tab?.Control != this)).ToList();
                wanted.AddRange(others);
                if (!TabPages.Cast<TabPage>().SequenceEqual(wanted))
                {
                    TabPages.Clear();
                    foreach (TabPage p in wanted) TabPages.Add(p);
                    if (selected != null && selected.Visible) base.SelectedTab = selected.TabPage;
                }
                previous = SelectedTab;
            }
            finally { syncing = false; }
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            UltraTab tab = (e.TabPage as UltraTabPageControl)?.Tab;
            if (syncing || e.Cancel || tab == null) return;
            if (!tab.Enabled) { e.Cancel = true; return; }
            SelectedTabChangingEventArgs args = new SelectedTabChangingEventArgs(tab);
            SelectedTabChanging?.Invoke(this, args);
            e.Cancel = args.Cancel;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (syncing) return;
            UltraTab old = previous;
            previous = SelectedTab;
            SelectedTabChanged?.Invoke(this, new SelectedTabChangedEventArgs(old, previous));
        }

        protected override Control.ControlCollection CreateControlsInstance() { return new PageCollection(this); }

        /// <summary>Takes tab pages as a TabControl does and keeps the shared page aside.</summary>
        private class PageCollection : TabControl.ControlCollection
        {
            private readonly UltraTabControl owner;

            public PageCollection(UltraTabControl owner) : base(owner) { this.owner = owner; }

            public override void Add(Control value)
            {
                UltraTabSharedControlsPage shared = value as UltraTabSharedControlsPage;
                if (shared != null) { owner.SharedControlsPage = shared; return; }
                base.Add(value);
            }
        }
    }
}
