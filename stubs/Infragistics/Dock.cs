// Stand-in for the Infragistics library: dock manager that docks panes in edge panels (a tab group as a TabControl), closes, shows and saves them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinToolbars;

namespace Infragistics.Win.UltraWinDock
{
    /// <summary>
    /// Stands in for the dock manager with real WinForms controls. UltraDockManager owns
    /// DockAreaPanes, and each area owns its panes. Any change to a pane or area calls Render,
    /// which is skipped between BeginInit and EndInit. Render first copies the sizes the user
    /// dragged back into the areas and panes (Capture). It then rebuilds each area in a
    /// WindowDockingArea panel: the panes are split with Splitters or shown as a TabControl. A
    /// docked panel goes at its form edge with an AreaGrip, and a floating one goes in a tool
    /// window. Closing a pane only hides its window, and Show puts it back on the next render.
    /// </summary>
    public enum DockedLocation { DockedLeft, DockedRight, DockedTop, DockedBottom, Floating }
    public enum DockedState { Docked, Floating }
    public enum ChildPaneStyle { Default, TabGroup }
    public enum DragWindowStyle { TranslucentAlways, TransparentWindow }
    public enum WindowStyle { SquareDockIndicators }

    public delegate void PaneButtonEventHandler(object sender, PaneButtonEventArgs e);
    public delegate void CancelablePaneButtonEventHandler(object sender, CancelablePaneButtonEventArgs e);

    /// <summary>A click on a pane's button (the close button).</summary>
    public class PaneButtonEventArgs : EventArgs
    {
        internal PaneButtonEventArgs(DockablePaneBase pane) { Pane = pane; }
        public DockablePaneBase Pane { get; private set; }
    }

    /// <summary>A click on a pane's close button before the pane closes; Cancel keeps it open.</summary>
    public class CancelablePaneButtonEventArgs : CancelEventArgs
    {
        internal CancelablePaneButtonEventArgs(DockablePaneBase pane) { Pane = pane; }
        public DockablePaneBase Pane { get; private set; }
    }

    /// <summary>Texts of the dock controls (pane button tooltips), replaceable by name.</summary>
    public static class Resources
    {
        private static readonly ResourceCustomizer customizer = new ResourceCustomizer();
        public static ResourceCustomizer Customizer { get { return customizer; } }
    }

    public class PaneSettings
    {
        private readonly DockablePaneBase owner;
        private AppearanceBase appearance;

        internal PaneSettings(DockablePaneBase owner) { this.owner = owner; }

        /// <summary>
        /// TabAreaAppearance is only stored in this stub and is never applied to the TabControl of
        /// a tab group, while the real library styles the tab area with it.
        /// </summary>
        public Appearance TabAreaAppearance { get; set; }

        public AppearanceBase Appearance
        {
            get
            {
                if (appearance == null) Appearance = new Appearance();
                return appearance;
            }
            set
            {
                if (appearance != null) appearance.Changed -= OnChanged;
                appearance = value;
                if (appearance != null) appearance.Changed += OnChanged;
                OnChanged(this, EventArgs.Empty);
            }
        }

        private void OnChanged(object sender, EventArgs e) { owner?.Refresh(); }
    }

    /// <summary>A pane; closing hides it from its dock area, showing puts it back.</summary>
    public abstract class DockablePaneBase
    {
        private string text;
        private bool closed;
        internal DockAreaPane Area;

        internal DockablePaneBase(string key, string text)
        {
            Key = key;
            this.text = text;
            Settings = new PaneSettings(this);
        }

        public string Key { get; private set; }
        public PaneSettings Settings { get; private set; }

        public string Text
        {
            get { return text; }
            set { text = value; Refresh(); }
        }

        public bool Closed
        {
            get { return closed; }
            set
            {
                if (closed == value) return;
                closed = value;
                Area?.Manager?.Render(Area);
            }
        }

        public void Show() { Closed = false; }
        public void Close() { Closed = true; }

        public void Activate()
        {
            Closed = false;
            Area?.Manager?.ActivatePane(this);
        }

        internal void SetClosed(bool value) { closed = value; }
        internal abstract void Refresh();
    }

    /// <summary>A pane that holds a control.</summary>
    public class DockableControlPane : DockablePaneBase
    {
        private Size minimumSize;
        internal DockableWindow Window;

        public DockableControlPane(string key, string text, Control control) : base(key, text) { Control = control; }

        /// <summary>A pane of a designer's layout, keyed by its ID, its control set afterwards.</summary>
        public DockableControlPane(Guid id, Guid parentId, int index, Guid areaId, int areaIndex) : base(id.ToString(), string.Empty) { }

        public Control Control { get; set; }

        /// <summary>The control's bounds before it was docked; kept, not used to lay out.</summary>
        public Rectangle OriginalControlBounds { get; set; }

        public Size Size { get; set; }

        public Size MinimumSize
        {
            get { return minimumSize; }
            set { minimumSize = value; Area?.Manager?.Render(Area); }
        }

        internal override void Refresh()
        {
            Window?.UpdateCaption(this);
            TabPage page = Area?.Tabs?.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Tag == this);
            if (page != null) page.Text = Text;
            if (Area?.FloatForm != null) Area.FloatForm.Text = Text;
        }
    }

    public class DockablePanesCollection
    {
        internal readonly List<DockablePaneBase> List = new List<DockablePaneBase>();
        private readonly DockAreaPane area;

        internal DockablePanesCollection(DockAreaPane area) { this.area = area; }

        public void Add(DockablePaneBase pane)
        {
            pane.Area = area;
            List.Add(pane);
            area.Manager?.Render(area);
        }

        public void AddRange(DockablePaneBase[] panes)
        {
            foreach (DockablePaneBase pane in panes)
            {
                Add(pane);
            }
        }
    }

    /// <summary>The panes docked at one edge (or floating together), split or as a tab group.</summary>
    public class DockAreaPane
    {
        private ChildPaneStyle style;
        internal UltraDockManager Manager;
        internal WindowDockingArea Host;
        internal TabControl Tabs;
        internal Form FloatForm;
        internal string SelectedKey;
        internal bool Rendered, WaitingForOwner;

        public DockAreaPane(DockedLocation location)
        {
            DockedLocation = location;
            Panes = new DockablePanesCollection(this);
        }

        public DockAreaPane(DockedLocation location, Guid id) : this(location) { }

        /// <summary>The area docked after this one at the same edge; kept, areas dock in the order added.</summary>
        public Guid DockedBefore { get; set; }

        public DockedLocation DockedLocation { get; private set; }
        public DockedState DockedState { get { return DockedLocation == DockedLocation.Floating ? DockedState.Floating : DockedState.Docked; } }
        public DockablePanesCollection Panes { get; private set; }
        public Size Size { get; set; }

        public ChildPaneStyle ChildPaneStyle
        {
            get { return style; }
            set { style = value; Manager?.Render(this); }
        }

        internal bool Across { get { return DockedLocation == DockedLocation.DockedTop || DockedLocation == DockedLocation.DockedBottom; } }

        internal DockStyle Edge
        {
            get
            {
                switch (DockedLocation)
                {
                    case DockedLocation.DockedLeft: return DockStyle.Left;
                    case DockedLocation.DockedRight: return DockStyle.Right;
                    case DockedLocation.DockedTop: return DockStyle.Top;
                    case DockedLocation.DockedBottom: return DockStyle.Bottom;
                    default: return DockStyle.None;
                }
            }
        }

        internal IEnumerable<DockableControlPane> ControlPanes { get { return Panes.List.OfType<DockableControlPane>(); } }
    }

    public class DockAreasCollection : IEnumerable<DockAreaPane>
    {
        internal List<DockAreaPane> List = new List<DockAreaPane>();
        private readonly UltraDockManager manager;

        internal DockAreasCollection(UltraDockManager manager) { this.manager = manager; }

        public void Add(DockAreaPane area)
        {
            area.Manager = manager;
            List.Add(area);
            manager.Render(area);
        }

        public void AddRange(DockAreaPane[] areas)
        {
            foreach (DockAreaPane area in areas)
            {
                Add(area);
            }
        }

        public IEnumerator<DockAreaPane> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return List.GetEnumerator(); }
    }

    public class DockableControlPanesCollection
    {
        private readonly List<DockableControlPane> list;

        internal DockableControlPanesCollection(IEnumerable<DockableControlPane> panes) { list = panes.ToList(); }

        public DockableControlPane this[string key] { get { int i = IndexOf(key); return i < 0 ? null : list[i]; } }
        public int IndexOf(string key) { return list.FindIndex(p => p.Key == key); }
    }

    /// <summary>The panel at a form edge that holds an area's panes.</summary>
    public class WindowDockingArea : Control
    {
        private UltraDockManager owner;

        public UltraDockManager Owner
        {
            get { return owner; }
            set
            {
                owner?.Hosts.Remove(this);
                owner = value;
                owner?.Hosts.Add(this);
            }
        }
    }

    /// <summary>The frame of one pane: a caption bar with image, text and close button above the pane's control.</summary>
    public class DockableWindow : Control
    {
        private Panel caption;
        private Label label;
        private PictureBox picture;
        private Label close;

        public UltraDockManager Owner { get; set; }

        internal void Bind(UltraDockManager manager, DockableControlPane pane)
        {
            if (caption == null)
            {
                caption = new Panel { Dock = DockStyle.Top, Height = 20, BackColor = SystemColors.InactiveCaption };
                label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, ForeColor = SystemColors.InactiveCaptionText };
                picture = new PictureBox { Dock = DockStyle.Left, Width = 20, SizeMode = PictureBoxSizeMode.CenterImage };
                close = new Label { Dock = DockStyle.Right, Width = 20, Text = "x", TextAlign = ContentAlignment.MiddleCenter, Cursor = Cursors.Hand };
                close.Click += (s, e) => BeginInvoke((Action)(() => manager.ClickClose(pane)));
                caption.Controls.Add(label);
                caption.Controls.Add(picture);
                caption.Controls.Add(close);
                manager.Tips.SetToolTip(close, Resources.Customizer.Get("PaneButtonToolTipClose", "Close"));
            }
            if (pane.Control != null)
            {
                if (pane.Control.Parent != this) Controls.Add(pane.Control);
                pane.Control.Dock = DockStyle.Fill;
                Controls.SetChildIndex(pane.Control, 0);
            }
            if (caption.Parent != this) Controls.Add(caption);
            Controls.SetChildIndex(caption, Controls.Count - 1);
            Visible = true;
            UpdateCaption(pane);
        }

        internal void UpdateCaption(DockableControlPane pane)
        {
            if (label == null) return;
            label.Text = pane.Text;
            picture.Image = pane.Settings.Appearance.Picture;
            picture.Visible = picture.Image != null;
        }
    }

    /// <summary>Edge of the form where unpinned panes show their tabs.</summary>
    public class UnpinnedTabArea : Control
    {
        /// <summary>
        /// Owner is only stored here. This stub has no pinning, so this area never shows any tabs,
        /// unlike the real control, which lists the unpinned panes on it.
        /// </summary>
        public UltraDockManager Owner { get; set; }
    }

    /// <summary>Where an unpinned pane flies out; hidden while no pane is flown out.</summary>
    public class AutoHideControl : Control
    {
        /// <summary>
        /// Nothing in this stub ever flies a pane out, so this control stays hidden for good, while
        /// in the real library it shows unpinned panes when their tabs are hovered or clicked.
        /// </summary>
        public AutoHideControl() { Visible = false; }

        public UltraDockManager Owner { get; set; }
    }

    /// <summary>A thin bar on the inner side of a docked area; dragging it resizes the area.</summary>
    internal sealed class AreaGrip : Control
    {
        private readonly DockAreaPane area;
        private Point start;
        private int startExtent;
        private bool dragging;

        public AreaGrip(DockAreaPane area, int thickness)
        {
            this.area = area;
            Cursor = area.Across ? Cursors.HSplit : Cursors.VSplit;
            DockStyle edge = area.Edge;
            Dock = edge == DockStyle.Left ? DockStyle.Right : edge == DockStyle.Right ? DockStyle.Left
                : edge == DockStyle.Top ? DockStyle.Bottom : DockStyle.Top;
            Width = Height = Math.Max(2, thickness);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            dragging = true;
            start = Control.MousePosition;
            startExtent = area.Across ? area.Host.Height : area.Host.Width;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!dragging) return;
            Point now = Control.MousePosition;
            int delta = area.Across ? now.Y - start.Y : now.X - start.X;
            if (area.DockedLocation == DockedLocation.DockedRight || area.DockedLocation == DockedLocation.DockedBottom) delta = -delta;
            int min = area.ControlPanes.Where(p => !p.Closed).Select(p => area.Across ? p.MinimumSize.Height : p.MinimumSize.Width).DefaultIfEmpty(0).Max();
            int extent = Math.Max(Math.Max(min, 30), startExtent + delta);
            if (area.Across) area.Host.Height = extent; else area.Host.Width = extent;
            area.Size = area.Host.Size;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = false;
        }
    }

    /// <summary>
    /// Docks the control panes of its dock areas on HostControl: one WindowDockingArea per area at its edge,
    /// panes side by side (or as a TabControl for a tab group), each under a caption bar with a close button.
    /// Floating areas get a tool window. The layout is saved to and loaded from a stream.
    /// </summary>
    public class UltraDockManager : Component, ISupportInitialize
    {
        private const string LayoutMagic = "DockLayout1";
        internal readonly List<WindowDockingArea> Hosts = new List<WindowDockingArea>();
        private ToolTip tips;
        private bool initializing, visible = true;

        public UltraDockManager(IContainer container)
        {
            container?.Add(this);
            DockAreas = new DockAreasCollection(this);
            // The owner is null, so changing this appearance refreshes no pane, and no pane here
            // ever reads these settings. In the real library, DefaultGroupSettings give defaults
            // that the group panes inherit.
            DefaultGroupSettings = new PaneSettings(null);
            SplitterBarWidth = 4;
        }

        /// <summary>
        /// AllowDrop, UseOsThemes, UseDefaultContextMenus, DragWindowStyle, WindowStyle and
        /// CompressUnpinnedTabs are only stored in this stub. It has no drag-to-dock, no pinning
        /// and no caption context menus, all of which the real manager provides.
        /// </summary>
        public bool AllowDrop { get; set; }
        public Control HostControl { get; set; }
        public int SplitterBarWidth { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseDefaultContextMenus { get; set; }
        public DragWindowStyle DragWindowStyle { get; set; }
        public WindowStyle WindowStyle { get; set; }
        public bool CompressUnpinnedTabs { get; set; }
        /// <summary>
        /// ShowCloseButton is only stored here. DockableWindow.Bind gives every caption a close
        /// button whatever its value, while the real manager leaves out the close buttons when it
        /// is false.
        /// </summary>
        public bool ShowCloseButton { get; set; }
        public PaneSettings DefaultGroupSettings { get; private set; }
        public DockAreasCollection DockAreas { get; private set; }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Render(); }
        }

        public DockableControlPanesCollection ControlPanes
        {
            get { return new DockableControlPanesCollection(DockAreas.List.SelectMany(a => a.ControlPanes)); }
        }

        public event CancelablePaneButtonEventHandler BeforePaneButtonClick;
        public event PaneButtonEventHandler AfterPaneButtonClick;

        protected virtual void OnBeforePaneButtonClick(CancelablePaneButtonEventArgs e) { BeforePaneButtonClick?.Invoke(this, e); }
        protected virtual void OnAfterPaneButtonClick(PaneButtonEventArgs e) { AfterPaneButtonClick?.Invoke(this, e); }

        public DockablePaneBase PaneFromKey(string key) { return ControlPanes[key]; }

        internal ToolTip Tips { get { return tips ?? (tips = new ToolTip()); } }

        void ISupportInitialize.BeginInit() { initializing = true; }

        void ISupportInitialize.EndInit()
        {
            initializing = false;
            Render();
        }

        /// <summary>Writes the areas (edge, style, size) and their panes (key, closed, size).</summary>
        public void SaveAsBinary(Stream stream)
        {
            Capture();
            BinaryWriter w = new BinaryWriter(stream, Encoding.UTF8);
            w.Write(LayoutMagic);
            w.Write(DockAreas.List.Count);
            foreach (DockAreaPane area in DockAreas.List)
            {
                List<DockableControlPane> panes = area.ControlPanes.ToList();
                w.Write((int)area.DockedLocation);
                w.Write((int)area.ChildPaneStyle);
                w.Write(area.Size.Width);
                w.Write(area.Size.Height);
                w.Write(panes.Count);
                foreach (DockableControlPane pane in panes)
                {
                    w.Write(pane.Key ?? string.Empty);
                    w.Write(pane.Closed);
                    w.Write(pane.Size.Width);
                    w.Write(pane.Size.Height);
                }
            }
            w.Flush();
        }

        /// <summary>
        /// Lays the known panes out as saved. Panes missing from the saved layout leave the manager;
        /// saved panes that the manager does not hold are skipped.
        /// </summary>
        public void LoadFromBinary(Stream stream)
        {
            BinaryReader r = new BinaryReader(stream, Encoding.UTF8);
            if (r.ReadString() != LayoutMagic) throw new InvalidDataException("The stream holds no dock layout.");
            var saved = new List<Tuple<DockedLocation, ChildPaneStyle, Size, List<Tuple<string, bool, Size>>>>();
            for (int n = r.ReadInt32(); n > 0; n--)
            {
                DockedLocation location = (DockedLocation)r.ReadInt32();
                ChildPaneStyle style = (ChildPaneStyle)r.ReadInt32();
                Size size = new Size(r.ReadInt32(), r.ReadInt32());
                var panes = new List<Tuple<string, bool, Size>>();
                for (int m = r.ReadInt32(); m > 0; m--)
                {
                    panes.Add(Tuple.Create(r.ReadString(), r.ReadBoolean(), new Size(r.ReadInt32(), r.ReadInt32())));
                }
                saved.Add(Tuple.Create(location, style, size, panes));
            }

            Capture();
            initializing = true;
            Dictionary<string, DockableControlPane> known = new Dictionary<string, DockableControlPane>();
            foreach (DockableControlPane pane in DockAreas.List.SelectMany(a => a.ControlPanes))
            {
                if (pane.Key != null && !known.ContainsKey(pane.Key)) known.Add(pane.Key, pane);
            }
            List<DockAreaPane> old = DockAreas.List;
            List<DockAreaPane> areas = new List<DockAreaPane>();
            foreach (DockAreaPane area in old) area.Panes.List.Clear();
            foreach (var s in saved)
            {
                DockAreaPane area = old.FirstOrDefault(a => a.DockedLocation == s.Item1 && !areas.Contains(a))
                    ?? new DockAreaPane(s.Item1) { Manager = this };
                area.ChildPaneStyle = s.Item2;
                area.Size = s.Item3;
                foreach (var p in s.Item4)
                {
                    DockableControlPane pane;
                    if (!known.TryGetValue(p.Item1, out pane)) continue;
                    known.Remove(p.Item1);
                    pane.SetClosed(p.Item2);
                    pane.Size = p.Item3;
                    pane.Area = area;
                    area.Panes.List.Add(pane);
                }
                areas.Add(area);
            }
            foreach (DockableControlPane pane in known.Values)
            {
                pane.Area = null;
                pane.Window?.Parent?.Controls.Remove(pane.Window);
            }
            foreach (DockAreaPane area in old.Except(areas))
            {
                area.Manager = null;
                if (area.Host != null) area.Host.Visible = false;
                area.FloatForm?.Hide();
            }
            DockAreas.List = areas;
            initializing = false;
            Render();
        }

        internal void ClickClose(DockablePaneBase pane)
        {
            CancelablePaneButtonEventArgs before = new CancelablePaneButtonEventArgs(pane);
            OnBeforePaneButtonClick(before);
            if (before.Cancel) return;
            pane.Close();
            OnAfterPaneButtonClick(new PaneButtonEventArgs(pane));
        }

        internal void ActivatePane(DockablePaneBase pane)
        {
            DockAreaPane area = pane.Area;
            TabPage page = area?.Tabs?.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Tag == pane);
            if (page != null) area.Tabs.SelectedTab = page;
            area?.FloatForm?.Activate();
            (pane as DockableControlPane)?.Control?.Focus();
        }

        /// <summary>Keeps the sizes the user gave areas and panes (a pane that fills what the others leave keeps the size it had beside them).</summary>
        private void Capture()
        {
            foreach (DockAreaPane area in DockAreas.List.Where(a => a.Rendered && a.Host != null))
            {
                if (area.FloatForm != null) { if (area.FloatForm.Visible) area.Size = area.FloatForm.ClientSize; }
                else if (area.ControlPanes.Any(p => !p.Closed)) area.Size = area.Host.Size;
                foreach (DockableControlPane pane in area.ControlPanes.Where(p => !p.Closed && p.Window != null && p.Window.Parent != null && p.Window.Dock != DockStyle.Fill))
                {
                    pane.Size = pane.Window.Size;
                }
            }
        }

        /// <summary>Lays out one area, or all when none is given.</summary>
        internal void Render(DockAreaPane only = null)
        {
            if (initializing) return;
            Capture();
            foreach (DockAreaPane area in DockAreas.List.Where(a => only == null || a == only)) RenderArea(area);
        }

        private void RenderArea(DockAreaPane area)
        {
            List<DockableControlPane> shown = area.ControlPanes.Where(p => !p.Closed).ToList();
            WindowDockingArea host = area.Host ?? (area.Host = FindHost(area));
            if (host == null) return;
            area.Rendered = true;
            host.SuspendLayout();
            host.Controls.Clear();
            if (area.Tabs != null)
            {
                foreach (TabPage page in area.Tabs.TabPages) page.Controls.Clear();
                area.Tabs.Dispose();
                area.Tabs = null;
            }
            foreach (DockableControlPane pane in area.ControlPanes.Where(p => p.Closed && p.Window != null))
            {
                pane.Window.Parent?.Controls.Remove(pane.Window);
            }
            bool show = visible && shown.Count > 0;
            if (show)
            {
                foreach (DockableControlPane pane in shown)
                {
                    if (pane.Window == null) pane.Window = pane.Control?.Parent as DockableWindow ?? new DockableWindow { Owner = this };
                    pane.Window.Bind(this, pane);
                }
                if (area.ChildPaneStyle == ChildPaneStyle.TabGroup) RenderTabs(area, host, shown); else RenderSplit(area, host, shown);
                if (area.DockedLocation != DockedLocation.Floating) host.Controls.Add(new AreaGrip(area, SplitterBarWidth));
            }
            host.ResumeLayout();
            if (area.DockedLocation == DockedLocation.Floating) PlaceFloating(area, host, shown, show); else PlaceDocked(area, host, shown, show);
        }

        private static void RenderTabs(DockAreaPane area, WindowDockingArea host, List<DockableControlPane> shown)
        {
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            foreach (DockableControlPane pane in shown)
            {
                TabPage page = new TabPage(pane.Text) { Tag = pane };
                pane.Window.Dock = DockStyle.Fill;
                page.Controls.Add(pane.Window);
                tabs.TabPages.Add(page);
                if (pane.Key == area.SelectedKey) tabs.SelectedTab = page;
            }
            tabs.SelectedIndexChanged += (s, e) => area.SelectedKey = (tabs.SelectedTab?.Tag as DockablePaneBase)?.Key;
            area.Tabs = tabs;
            host.Controls.Add(tabs);
        }

        private static void RenderSplit(DockAreaPane area, WindowDockingArea host, List<DockableControlPane> shown)
        {
            bool sideBySide = area.Across;
            for (int i = shown.Count - 1; i >= 0; i--)
            {
                DockableWindow window = shown[i].Window;
                if (i == shown.Count - 1)
                {
                    window.Dock = DockStyle.Fill;
                }
                else
                {
                    window.Dock = sideBySide ? DockStyle.Left : DockStyle.Top;
                    Size size = shown[i].Size;
                    int extent = sideBySide ? size.Width : size.Height;
                    if (extent <= 0) extent = 200;
                    if (sideBySide) window.Width = extent; else window.Height = extent;
                    host.Controls.Add(new Splitter { Dock = window.Dock });
                }
                host.Controls.Add(window);
            }
        }

        private void PlaceDocked(DockAreaPane area, WindowDockingArea host, List<DockableControlPane> shown, bool show)
        {
            host.Dock = area.Edge;
            bool across = area.Across;
            int extent = across ? area.Size.Height : area.Size.Width;
            if (extent <= 0) extent = shown.Select(p => across ? p.Size.Height : p.Size.Width).DefaultIfEmpty(0).Max();
            int min = shown.Select(p => across ? p.MinimumSize.Height : p.MinimumSize.Width).DefaultIfEmpty(0).Max();
            extent = Math.Max(extent, min);
            if (extent <= 0) extent = 150;
            if (across) host.Height = extent; else host.Width = extent;
            host.Visible = show;
            Control parent = host.Parent;
            if (parent == null) return;
            int outer = parent.Controls.Cast<Control>().Where(c => c is UltraToolbarsDockArea || c is StatusStrip)
                .Select(c => parent.Controls.GetChildIndex(c)).DefaultIfEmpty(int.MaxValue).Min();
            if (outer < parent.Controls.GetChildIndex(host)) parent.Controls.SetChildIndex(host, outer);
        }

        private void PlaceFloating(DockAreaPane area, WindowDockingArea host, List<DockableControlPane> shown, bool show)
        {
            Form form = area.FloatForm;
            if (form == null)
            {
                form = area.FloatForm = new Form { FormBorderStyle = FormBorderStyle.SizableToolWindow, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent };
                form.FormClosing += (s, e) =>
                {
                    if (e.CloseReason != CloseReason.UserClosing) return;
                    e.Cancel = true;
                    foreach (DockableControlPane pane in area.ControlPanes.Where(p => !p.Closed).ToList()) ClickClose(pane);
                };
                form.ClientSize = area.Size.Width > 0 && area.Size.Height > 0 ? area.Size : new Size(300, 200);
            }
            host.Dock = DockStyle.Fill;
            host.Visible = true;
            if (host.Parent != form) form.Controls.Add(host);
            form.Text = shown.Count == 1 ? shown[0].Text : string.Empty;
            Form owner = HostControl?.FindForm();
            if (!show) { form.Hide(); return; }
            if (owner != null && !owner.Visible)
            {
                if (!area.WaitingForOwner) owner.Shown += (s, e) => { if (area.Manager == this) RenderArea(area); };
                area.WaitingForOwner = true;
                return;
            }
            if (!form.Visible)
            {
                if (owner != null) form.Show(owner); else form.Show();
            }
        }

        /// <summary>The panel that held the area's pane controls, else a free one at the same edge, else a new one.</summary>
        private WindowDockingArea FindHost(DockAreaPane area)
        {
            Func<WindowDockingArea, bool> free = w => w != null && !DockAreas.List.Any(a => a.Host == w);
            WindowDockingArea host = area.ControlPanes.Select(p => p.Control?.Parent?.Parent as WindowDockingArea)
                .FirstOrDefault(w => free(w) && w.Owner == this);
            host = host ?? Hosts.FirstOrDefault(w => free(w) && w.Dock == area.Edge);
            if (host != null) return host;
            if (HostControl == null && area.DockedLocation != DockedLocation.Floating) return null;
            host = new WindowDockingArea { Owner = this };
            if (area.DockedLocation != DockedLocation.Floating) HostControl.Controls.Add(host);
            return host;
        }
    }
}
