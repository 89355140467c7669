// Stand-in for the Infragistics library: explorer bar built on a Panel that stacks a header button per visible group and shows the selected group's container.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinExplorerBar
{
    public enum UltraExplorerBarViewStyle { Default, OutlookNavigationPane }
    public enum UltraExplorerBarStyle { Default, Office2007 }
    public enum GroupStyle { Default, Office2007Outlook }

    /// <summary>The area of a group that holds its controls.</summary>
    public class UltraExplorerBarContainerControl : Panel
    {
    }

    /// <summary>Settings shared by the groups of a bar.</summary>
    public class GroupSettings
    {
        public UIElementBorderStyle BorderStyleItemArea { get; set; }
        public GroupStyle Style { get; set; }
    }

    /// <summary>A group of the bar: key, header text, container; a visible group can be the selected one, whose container is shown.</summary>
    public class UltraExplorerBarGroup
    {
        private string text;
        private bool visible = true;
        private UltraExplorerBarContainerControl container;
        internal UltraExplorerBar Bar;
        internal readonly Button Header = new Button { FlatStyle = FlatStyle.System, TextAlign = ContentAlignment.MiddleLeft, Height = 26 };

        public UltraExplorerBarGroup() { Header.Click += (s, e) => Selected = true; }

        public string Key { get; set; }
        public string Text { get { return text; } set { text = value; Header.Text = value; } }

        public UltraExplorerBarContainerControl Container
        {
            get { return container; }
            set { container = value; Bar?.LayoutGroups(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Bar?.LayoutGroups(); }
        }

        public bool Selected
        {
            get { return Bar != null && Bar.SelectedGroup == this; }
            set
            {
                if (Bar == null) return;
                if (value) Bar.SelectedGroup = this;
                else if (Bar.SelectedGroup == this) Bar.SelectedGroup = null;
            }
        }
    }

    public class UltraExplorerBarGroupsCollection : IEnumerable<UltraExplorerBarGroup>
    {
        internal readonly List<UltraExplorerBarGroup> List = new List<UltraExplorerBarGroup>();
        private readonly UltraExplorerBar bar;

        internal UltraExplorerBarGroupsCollection(UltraExplorerBar bar) { this.bar = bar; }

        public int Count { get { return List.Count; } }
        public UltraExplorerBarGroup this[int index] { get { return List[index]; } }

        public UltraExplorerBarGroup Add(UltraExplorerBarGroup group)
        {
            group.Bar = bar;
            List.Add(group);
            bar.Controls.Add(group.Header);
            bar.LayoutGroups();
            return group;
        }

        public IEnumerator<UltraExplorerBarGroup> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A bar of groups on a Panel: the visible groups' headers in order, the selected group's container filling the room
    /// below its header (with the OutlookNavigationPane view, above all headers); a click on a header selects its group.
    /// When the selected group is hidden, the first visible group is selected.</summary>
    public class UltraExplorerBar : Panel, ISupportInitialize
    {
        private UltraExplorerBarGroup selected;
        private UltraExplorerBarViewStyle viewStyle;

        public UltraExplorerBar()
        {
            Groups = new UltraExplorerBarGroupsCollection(this);
            GroupSettings = new GroupSettings();
        }

        public UltraExplorerBarGroupsCollection Groups { get; private set; }
        public GroupSettings GroupSettings { get; private set; }
        public bool ShowDefaultContextMenu { get; set; }
        public UltraExplorerBarStyle Style { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }

        public UltraExplorerBarViewStyle ViewStyle
        {
            get { return viewStyle; }
            set { viewStyle = value; LayoutGroups(); }
        }

        public UltraExplorerBarGroup SelectedGroup
        {
            get { return selected; }
            set { selected = value; LayoutGroups(); }
        }

        public void BeginInit() { }
        public void EndInit() { LayoutGroups(); }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            LayoutGroups();
        }

        /// <summary>Places the visible groups' headers and shows only the selected group's container.</summary>
        internal void LayoutGroups()
        {
            List<UltraExplorerBarGroup> shown = Groups.List.Where(g => g.Visible).ToList();
            if (selected != null && (!selected.Visible || !Groups.List.Contains(selected))) selected = null;
            if (selected == null) selected = shown.FirstOrDefault();
            foreach (UltraExplorerBarGroup g in Groups.List)
            {
                g.Header.Visible = g.Visible;
                if (g.Container != null && g != selected) g.Container.Visible = false;
            }
            int width = ClientSize.Width, headers = shown.Sum(g => g.Header.Height);
            int room = Math.Max(0, ClientSize.Height - headers);
            bool pane = viewStyle == UltraExplorerBarViewStyle.OutlookNavigationPane;
            int top = pane && selected != null && selected.Container != null ? room : 0;
            foreach (UltraExplorerBarGroup g in shown)
            {
                g.Header.SetBounds(0, top, width, g.Header.Height);
                g.Header.Font = new Font(Font, g == selected ? FontStyle.Bold : FontStyle.Regular);
                top += g.Header.Height;
                if (g != selected || g.Container == null) continue;
                if (g.Container.Parent != this) Controls.Add(g.Container);
                g.Container.SetBounds(0, pane ? 0 : top, width, room);
                g.Container.Visible = true;
                if (!pane) top += room;
            }
        }
    }
}
