// Stand-in for the Infragistics library: toolbars manager whose toolbars become a MenuStrip and ToolStrips and whose tools become their items.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public enum DockedPosition { Top, Bottom, Left, Right }
    public enum RuntimeCustomizationOptions { None }
    public enum ToolDisplayStyle { DefaultForToolType, ImageAndText }
    public enum StateButtonMenuDisplayStyle { DisplayToolImage, DisplayCheckmark }
    public enum ToolbarEventIds { ToolValueChanged }
    public enum DropDownArrowStyle { Default, Segmented }

    public delegate void ToolEventHandler(object sender, ToolEventArgs e);
    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);
    public delegate void CancelableToolEventHandler(object sender, CancelableToolEventArgs e);

    public class ToolEventArgs : EventArgs
    {
        internal ToolEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; private set; }
    }

    public class ToolClickEventArgs : ToolEventArgs
    {
        internal ToolClickEventArgs(ToolBase tool) : base(tool) { }
    }

    public class CancelableToolEventArgs : CancelEventArgs
    {
        internal CancelableToolEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; private set; }
    }

    /// <summary>Records which toolbar events are switched off; of these the stand-in raises none (no value-changed event).</summary>
    public class ToolbarEventManager
    {
        private readonly HashSet<ToolbarEventIds> disabled = new HashSet<ToolbarEventIds>();

        internal ToolbarEventManager() { }

        public void SetEnabled(ToolbarEventIds id, bool enabled)
        {
            if (enabled) disabled.Remove(id); else disabled.Add(id);
        }
    }

    /// <summary>Tools of the manager (the root tools), of a toolbar or of a popup menu, by key or index.</summary>
    public class ToolsCollection
    {
        internal readonly List<ToolBase> List = new List<ToolBase>();
        private readonly object owner;

        internal ToolsCollection(object owner) { this.owner = owner; }

        public ToolBase this[int index] { get { return List[index]; } }
        public ToolBase this[string key] { get { int i = IndexOf(key); return i < 0 ? null : List[i]; } }

        public int IndexOf(string key) { return List.FindIndex(t => t.Key == key); }
        public bool Exists(string key) { return IndexOf(key) >= 0; }

        public void Add(ToolBase tool)
        {
            if (owner is UltraToolbarsManager) tool.RootManager = (UltraToolbarsManager)owner; else tool.Parent = owner;
            List.Add(tool);
            Changed();
        }

        public void RemoveAt(int index)
        {
            if (owner is UltraToolbarsManager) List[index].RootManager = null;
            List.RemoveAt(index);
            Changed();
        }

        public void Clear()
        {
            if (owner is UltraToolbarsManager) List.ForEach(t => t.RootManager = null);
            List.Clear();
            Changed();
        }

        private void Changed() { ToolBase.ManagerOf(owner)?.Rebuild(); }
    }

    /// <summary>Appearance of a tool in one size: in menus and on toolbars.</summary>
    public class ToolAppearances
    {
        internal ToolAppearances(SharedProps props)
        {
            Appearance = new Appearance();
            AppearanceOnToolbar = new Appearance();
            Appearance.Changed += (s, e) => props.Changed();
            AppearanceOnToolbar.Changed += (s, e) => props.Changed();
        }

        public Appearance Appearance { get; private set; }
        public Appearance AppearanceOnToolbar { get; private set; }
    }

    /// <summary>Properties shared by every instance of a tool (menu entry, toolbar button).</summary>
    public class SharedProps
    {
        private readonly ToolBase owner;
        private string caption, toolTipText;
        private bool enabled = true, visible = true;
        private Shortcut shortcut;

        internal SharedProps(ToolBase owner)
        {
            this.owner = owner;
            AppearancesSmall = new ToolAppearances(this);
            AppearancesLarge = new ToolAppearances(this);
        }

        public string Caption { get { return caption; } set { caption = value; Changed(); } }
        public string ToolTipText { get { return toolTipText; } set { toolTipText = value; Changed(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Changed(); } }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
        public Shortcut Shortcut { get { return shortcut; } set { shortcut = value; Changed(); } }
        public object Tag { get; set; }
        public ToolAppearances AppearancesSmall { get; private set; }
        public ToolAppearances AppearancesLarge { get; private set; }

        internal void Changed() { owner.Manager?.Sync(owner); }
    }

    /// <summary>Properties of one instance of a tool.</summary>
    public class InstanceProps
    {
        private readonly ToolBase owner;
        private bool isFirstInGroup;
        private ToolDisplayStyle displayStyle;

        internal InstanceProps(ToolBase owner) { this.owner = owner; }

        public bool IsFirstInGroup { get { return isFirstInGroup; } set { isFirstInGroup = value; owner.Manager?.Rebuild(); } }
        public ToolDisplayStyle DisplayStyle { get { return displayStyle; } set { displayStyle = value; owner.Manager?.Rebuild(); } }
    }

    /// <summary>
    /// A tool. The one in the manager's Tools is the root tool; tools of the same key on toolbars and in
    /// popup menus are its instances and share its SharedProps, checked state and popup entries.
    /// </summary>
    public abstract class ToolBase
    {
        private readonly SharedProps shared;
        internal object Parent;
        internal UltraToolbarsManager RootManager;

        protected ToolBase(string key)
        {
            Key = key;
            shared = new SharedProps(this);
            InstanceProps = new InstanceProps(this);
        }

        public string Key { get; private set; }
        public InstanceProps InstanceProps { get; private set; }
        public bool IsRootTool { get { return RootManager != null; } }

        public SharedProps SharedProps
        {
            get { ToolBase root = Root; return root != null && root != this ? root.shared : shared; }
        }

        internal UltraToolbarsManager Manager { get { return RootManager ?? ManagerOf(Parent); } }

        /// <summary>The root tool of this key, or null when the manager has none (then the instance is not shown).</summary>
        internal ToolBase Root { get { return RootManager != null ? this : Manager?.Tools[Key]; } }

        internal static UltraToolbarsManager ManagerOf(object owner)
        {
            if (owner is UltraToolbarsManager) return (UltraToolbarsManager)owner;
            if (owner is UltraToolbar) return ((UltraToolbar)owner).Manager;
            return (owner as ToolBase)?.Manager;
        }
    }

    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key) : base(key) { }
    }

    public class StateButtonTool : ToolBase
    {
        private bool isChecked;

        public StateButtonTool(string key) : base(key) { }

        public StateButtonMenuDisplayStyle MenuDisplayStyle { get; set; }

        public bool Checked
        {
            get { return ((Root as StateButtonTool) ?? this).isChecked; }
            set
            {
                StateButtonTool root = (Root as StateButtonTool) ?? this;
                if (root.isChecked == value) return;
                root.isChecked = value;
                Manager?.Sync(root);
            }
        }
    }

    public class PopupMenuTool : ToolBase
    {
        public PopupMenuTool(string key) : base(key) { Tools = new ToolsCollection(this); }

        public ToolsCollection Tools { get; private set; }
        /// <summary>
        /// Only stored: a popup is always a plain drop-down that raises no ToolClick of its own,
        /// whereas Segmented in Infragistics splits the button so its main part is clicked apart
        /// from the arrow.
        /// </summary>
        public DropDownArrowStyle DropDownArrowStyle { get; set; }

        /// <summary>Shows the menu's tools as a context menu at a point of the screen; a click raises the manager's ToolClick.</summary>
        public void ShowPopup(Point location, Control owner) { Manager?.ShowPopup(this, location, owner); }
    }

    public class ToolbarSettings
    {
        internal ToolbarSettings() { }

        public DefaultableBoolean AllowCustomize { get; set; }
        public DefaultableBoolean AllowHiding { get; set; }
        public int PaddingBottom { get; set; }
    }

    /// <summary>A toolbar: shown as the form's MenuStrip when it is the main menu bar, else as a ToolStrip.</summary>
    public class UltraToolbar
    {
        internal UltraToolbarsManager Manager;

        public UltraToolbar(string key)
        {
            Key = key;
            Tools = new ToolsCollection(this);
            Settings = new ToolbarSettings();
        }

        internal string Key { get; private set; }
        public int DockedColumn { get; set; }
        public int DockedRow { get; set; }
        public bool IsMainMenuBar { get; set; }
        public ToolbarSettings Settings { get; private set; }
        public ToolsCollection Tools { get; private set; }
    }

    public class ToolbarsCollection
    {
        internal readonly List<UltraToolbar> List = new List<UltraToolbar>();
        private readonly UltraToolbarsManager manager;

        internal ToolbarsCollection(UltraToolbarsManager manager) { this.manager = manager; }

        public UltraToolbar this[string key] { get { return List.FirstOrDefault(t => t.Key == key); } }

        public void AddRange(UltraToolbar[] toolbars)
        {
            foreach (UltraToolbar toolbar in toolbars)
            {
                toolbar.Manager = manager;
                List.Add(toolbar);
            }
            manager.Rebuild();
        }
    }

    /// <summary>The edge of the form that holds the manager's toolbars; its size follows the strips in it.</summary>
    public class UltraToolbarsDockArea : Control
    {
        private DockedPosition position;
        private UltraToolbarsManager manager;

        public DockedPosition DockedPosition
        {
            get { return position; }
            set
            {
                position = value;
                Dock = value == DockedPosition.Top ? DockStyle.Top : value == DockedPosition.Bottom ? DockStyle.Bottom
                    : value == DockedPosition.Left ? DockStyle.Left : DockStyle.Right;
            }
        }

        public UltraToolbarsManager ToolbarsManager
        {
            get { return manager; }
            set
            {
                manager?.Areas.Remove(this);
                manager = value;
                manager?.Areas.Add(this);
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.SizeChanged += (s, a) => Fit();
            Fit();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            Fit();
        }

        private void Fit()
        {
            bool across = Dock == DockStyle.Top || Dock == DockStyle.Bottom;
            int extent = Controls.Cast<Control>().Sum(c => across ? c.Height : c.Width);
            if (across) Height = extent; else Width = extent;
        }
    }

    /// <summary>
    /// Holds the tools and toolbars and shows them on the dock area at the top of DockWithinContainer.
    /// A click on an item raises ToolClick with the tool; a state button toggles Checked first.
    /// Before/AfterToolActivate belong to tools that take focus (text and combo tools), which are not here.
    /// </summary>
    public class UltraToolbarsManager : Component, ISupportInitialize
    {
        private sealed class Item
        {
            public ToolStripItem Strip;
            public ToolBase Tool;
            public bool OnToolbar;
        }

        internal readonly List<UltraToolbarsDockArea> Areas = new List<UltraToolbarsDockArea>();
        private readonly List<Item> items = new List<Item>();
        private readonly List<ToolStrip> strips = new List<ToolStrip>();
        private ContextMenuStrip popupStrip;
        private Control container;
        private bool initializing, pending;
        private int busy;

        public UltraToolbarsManager()
        {
            Tools = new ToolsCollection(this);
            Toolbars = new ToolbarsCollection(this);
            EventManager = new ToolbarEventManager();
        }

        public ToolsCollection Tools { get; private set; }
        public ToolbarsCollection Toolbars { get; private set; }
        public ToolbarEventManager EventManager { get; private set; }
        public int DesignerFlags { get; set; }
        public int ShowFullMenusDelay { get; set; }
        /// <summary>
        /// Only stored: no quick-customize button is ever drawn, whereas Infragistics adds one at
        /// the end of each toolbar when this is true.
        /// </summary>
        public bool ShowQuickCustomizeButton { get; set; }
        public bool LockToolbars { get; set; }
        public RuntimeCustomizationOptions RuntimeCustomizationOptions { get; set; }
        public bool UseLargeImagesOnToolbar { get; set; }

        public Control DockWithinContainer
        {
            get { return container; }
            set { container = value; Rebuild(); }
        }

        public event ToolClickEventHandler ToolClick;
        public event ToolEventHandler ToolDoubleClick;
        public event CancelableToolEventHandler BeforeToolActivate;
        public event ToolEventHandler AfterToolActivate;

        protected virtual void OnToolClick(ToolClickEventArgs e) { ToolClick?.Invoke(this, e); }
        protected virtual void OnToolDoubleClick(ToolEventArgs e) { ToolDoubleClick?.Invoke(this, e); }

        void ISupportInitialize.BeginInit() { initializing = true; }

        void ISupportInitialize.EndInit()
        {
            initializing = false;
            Rebuild();
        }

        /// <summary>Makes the strips anew from the toolbars (deferred while initializing or inside a click).</summary>
        internal void Rebuild()
        {
            if (initializing || busy > 0) { pending = true; return; }
            pending = false;
            // Only the top dock area is filled, so every toolbar lands there whatever its row and
            // column, whereas Infragistics docks each toolbar at its own edge of the form and lets
            // it float.
            UltraToolbarsDockArea area = Areas.FirstOrDefault(a => a.DockedPosition == DockedPosition.Top);
            if (area == null)
            {
                if (container == null) return;
                area = new UltraToolbarsDockArea { DockedPosition = DockedPosition.Top, ToolbarsManager = this };
                container.Controls.Add(area);
            }
            area.SuspendLayout();
            foreach (ToolStrip old in strips)
            {
                old.Parent?.Controls.Remove(old);
                old.Dispose();
            }
            strips.Clear();
            items.Clear();
            foreach (UltraToolbar toolbar in Toolbars.List.OrderByDescending(t => t.DockedRow).ThenByDescending(t => t.DockedColumn))
            {
                ToolStrip strip = toolbar.IsMainMenuBar ? new MenuStrip() : new ToolStrip();
                strip.Dock = DockStyle.Top;
                strip.GripStyle = LockToolbars ? ToolStripGripStyle.Hidden : ToolStripGripStyle.Visible;
                strip.ShowItemToolTips = true;
                if (toolbar.Settings.PaddingBottom > 0)
                {
                    Padding p = strip.Padding;
                    strip.Padding = new Padding(p.Left, p.Top, p.Right, toolbar.Settings.PaddingBottom);
                }
                AddItems(strip.Items, toolbar.Tools, !toolbar.IsMainMenuBar, 0);
                strips.Add(strip);
                area.Controls.Add(strip);
                Form form = container as Form;
                if (toolbar.IsMainMenuBar && form != null) form.MainMenuStrip = (MenuStrip)strip;
            }
            area.ResumeLayout();
        }

        private void AddItems(ToolStripItemCollection target, ToolsCollection tools, bool onToolbar, int depth)
        {
            foreach (ToolBase tool in tools.List)
            {
                ToolBase root = tool.Root;
                if (root == null) continue;
                if (tool.InstanceProps.IsFirstInGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                ToolStripItem strip;
                PopupMenuTool popup = root as PopupMenuTool;
                if (popup != null)
                {
                    ToolStripDropDownItem dropDown = onToolbar ? (ToolStripDropDownItem)new ToolStripDropDownButton() : new ToolStripMenuItem();
                    if (depth < 16) AddItems(dropDown.DropDownItems, popup.Tools, false, depth + 1);
                    strip = dropDown;
                }
                else
                {
                    strip = onToolbar ? (ToolStripItem)new ToolStripButton { DoubleClickEnabled = true } : new ToolStripMenuItem();
                    strip.Click += (s, e) => ClickTool(tool);
                    strip.DoubleClick += (s, e) => OnToolDoubleClick(new ToolEventArgs(tool));
                }
                Item item = new Item { Strip = strip, Tool = tool, OnToolbar = onToolbar };
                items.Add(item);
                Apply(item);
                target.Add(strip);
            }
        }

        internal void ShowPopup(PopupMenuTool popup, Point location, Control owner)
        {
            popupStrip?.Dispose();
            popupStrip = new ContextMenuStrip();
            int first = items.Count;
            AddItems(popupStrip.Items, popup.Tools, false, 0);
            items.RemoveRange(first, items.Count - first);
            popupStrip.Show(owner, owner.PointToClient(location));
        }

        private void ClickTool(ToolBase tool)
        {
            busy++;
            try
            {
                StateButtonTool state = (tool.Root ?? tool) as StateButtonTool;
                if (state != null) state.Checked = !state.Checked;
                OnToolClick(new ToolClickEventArgs(tool));
            }
            finally
            {
                busy--;
                if (busy == 0 && pending) Rebuild();
            }
        }

        /// <summary>Copies a root tool's shared properties onto every item that shows it.</summary>
        internal void Sync(ToolBase root)
        {
            foreach (Item item in items)
            {
                if (item.Tool.Root == root) Apply(item);
            }
        }

        private void Apply(Item item)
        {
            ToolBase root = item.Tool.Root;
            if (root == null) return;
            SharedProps props = root.SharedProps;
            ToolStripItem strip = item.Strip;
            strip.Text = props.Caption;
            strip.ToolTipText = props.ToolTipText;
            strip.Enabled = props.Enabled;
            strip.Visible = props.Visible;
            Image image;
            if (item.OnToolbar)
            {
                ToolAppearances a = UseLargeImagesOnToolbar ? props.AppearancesLarge : props.AppearancesSmall;
                image = a.AppearanceOnToolbar.Picture ?? a.Appearance.Picture;
            }
            else
            {
                image = props.AppearancesSmall.Appearance.Picture ?? props.AppearancesLarge.Appearance.Picture;
            }
            ToolStripMenuItem menuItem = strip as ToolStripMenuItem;
            StateButtonTool state = root as StateButtonTool;
            if (state != null)
            {
                if (menuItem != null)
                {
                    menuItem.Checked = state.Checked;
                    if (state.MenuDisplayStyle == StateButtonMenuDisplayStyle.DisplayCheckmark) image = null;
                }
                else
                {
                    ((ToolStripButton)strip).Checked = state.Checked;
                }
            }
            strip.Image = image;
            if (item.OnToolbar)
            {
                bool text = image == null || item.Tool.InstanceProps.DisplayStyle == ToolDisplayStyle.ImageAndText;
                strip.DisplayStyle = text ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
                if (UseLargeImagesOnToolbar) strip.ImageScaling = ToolStripItemImageScaling.None;
            }
            if (menuItem != null && !(root is PopupMenuTool))
            {
                try { menuItem.ShortcutKeys = (Keys)props.Shortcut; }
                catch (InvalidEnumArgumentException) { }
            }
        }
    }
}
