// Stand-in for the Northwoods GoDiagram library: nodes, ports, general nodes with side ports, and collapsible subgraphs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

namespace Northwoods.Go
{
    public enum GoPortStyle { None, Object, Ellipse, Triangle, Rectangle }

    /// <summary>The nodes joined to a node by links (all of them, or only those its links lead to).</summary>
    public class GoNodeNodeEnumerator : IEnumerable<IGoNode>
    {
        private readonly List<IGoNode> nodes = new List<IGoNode>();

        internal GoNodeNodeEnumerator(GoNode node, bool destinationsOnly)
        {
            foreach (var port in node.Ports)
            {
                foreach (var link in port.Links)
                {
                    bool outgoing = link.FromPort == port;
                    if (destinationsOnly && !outgoing) continue;
                    var other = outgoing ? link.ToPort : link.FromPort;
                    var n = other != null ? other.Node : null;
                    if (n != null && !nodes.Contains(n)) nodes.Add(n);
                }
            }
        }

        public int Count
        {
            get { return nodes.Count; }
        }

        public IEnumerator<IGoNode> GetEnumerator()
        {
            return nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A group that takes part in a graph through the ports it holds.</summary>
    public class GoNode : GoGroup, IGoNode
    {
        public GoObject GoObject
        {
            get { return this; }
        }

        public virtual string Text
        {
            get { var l = Label; return l != null ? l.Text : null; }
            set { var l = Label; if (l != null) l.Text = value; }
        }

        public virtual GoText Label
        {
            get { return null; }
            set { }
        }

        public string ToolTipText { get; set; }

        public GoNodeNodeEnumerator Nodes
        {
            get { return new GoNodeNodeEnumerator(this, false); }
        }

        public GoNodeNodeEnumerator Destinations
        {
            get { return new GoNodeNodeEnumerator(this, true); }
        }

        /// <summary>The ports inside this node that belong to it (not to a nested node).</summary>
        internal IEnumerable<IGoPort> Ports
        {
            get { return GoDocument.Subtree(this).OfType<IGoPort>().Where(p => p.Node == this).ToList(); }
        }

        public override string GetToolTip(GoView view)
        {
            return ToolTipText;
        }

        internal override bool PicksBackground(PointF p)
        {
            return true;
        }
    }

    /// <summary>A connection point of a node; keeps its links and reroutes them when it moves.</summary>
    public class GoPort : GoObject, IGoPort
    {
        internal const int LinkAdded = 1709, LinkRemoved = 1710;

        private readonly List<IGoLink> links = new List<IGoLink>();
        private GoPortStyle style = GoPortStyle.Ellipse;
        private GoObject portObject;
        private Brush brush;
        private Pen pen = Pens.Black;

        public GoPort()
        {
            Selectable = false;
            Resizable = false;
            IsValidFrom = true;
            IsValidTo = true;
            Size = new SizeF(8, 8);
        }

        public GoObject GoObject
        {
            get { return this; }
        }

        public IGoNode Node
        {
            get
            {
                for (var p = Parent; p != null; p = p.Parent)
                    if (p is IGoNode) return (IGoNode)p;
                return null;
            }
        }

        public IEnumerable<IGoLink> Links
        {
            get { return links.ToArray(); }
        }

        public int LinksCount
        {
            get { return links.Count; }
        }

        public int FromSpot { get; set; }
        public int ToSpot { get; set; }
        public bool IsValidFrom { get; set; }
        public bool IsValidTo { get; set; }

        public GoPortStyle Style { get { return style; } set { style = value; Repaint(); } }
        public GoObject PortObject { get { return portObject; } set { portObject = value; Repaint(); } }
        public Brush Brush { get { return brush; } set { brush = value; Repaint(); } }
        public Pen Pen { get { return pen; } set { pen = value; Repaint(); } }

        public virtual bool CanLinkFrom()
        {
            return IsValidFrom && CanView();
        }

        public virtual bool CanLinkTo()
        {
            return IsValidTo && CanView();
        }

        /// <summary>Takes a link coming into this port: it becomes the link's ToPort.</summary>
        public virtual void AddSourceLink(IGoLink link)
        {
            if (link == null) return;
            if (!links.Contains(link))
            {
                links.Add(link);
                OnLinkChanged(link, LinkAdded, 0, null, NullRect, 0, link, NullRect);
            }
            if (link.ToPort != this) link.ToPort = this;
        }

        /// <summary>Takes a link going out of this port: it becomes the link's FromPort.</summary>
        public virtual void AddDestinationLink(IGoLink link)
        {
            if (link == null) return;
            if (!links.Contains(link))
            {
                links.Add(link);
                OnLinkChanged(link, LinkAdded, 0, null, NullRect, 0, link, NullRect);
            }
            if (link.FromPort != this) link.FromPort = this;
        }

        /// <summary>Drops a link; OnLinkChanged gets subhint 1710.</summary>
        public virtual void RemoveLink(IGoLink link)
        {
            if (links.Remove(link))
                OnLinkChanged(link, LinkRemoved, 0, link, NullRect, 0, null, NullRect);
        }

        public virtual void OnLinkChanged(IGoLink link, int subhint, int oldI, object oldVal, RectangleF oldRect, int newI, object newVal, RectangleF newRect)
        {
            Repaint();
        }

        internal bool HasLink(IGoLink link)
        {
            return links.Contains(link);
        }

        internal void AttachLink(IGoLink link)
        {
            if (!links.Contains(link)) links.Add(link);
        }

        internal void DetachLink(IGoLink link)
        {
            links.Remove(link);
        }

        internal override void OnBoundsChangedInternal(RectangleF old)
        {
            NotifyLinks(ChangedBounds, old);
        }

        internal override void OnVisibleChangedInternal()
        {
            NotifyLinks(ChangedVisible, Bounds);
        }

        private void NotifyLinks(int subhint, RectangleF old)
        {
            foreach (var l in links.ToArray())
                l.OnPortChanged(this, subhint, 0, null, old, 0, null, Bounds);
        }

        /// <summary>Where a link attaches and the direction it leaves in, for a link going towards other.</summary>
        internal PointF LinkPoint(bool from, PointF other, out int spot)
        {
            spot = from ? FromSpot : ToSpot;
            var b = Bounds;
            // In this stub, a NoSpot or Middle spot snaps the end to the middle of the port side
            // that faces other. GoDiagram instead ends a NoSpot link where the line toward the
            // other point crosses the port's edge.
            if (spot == NoSpot || spot == Middle)
            {
                var c = Center;
                float dx = other.X - c.X, dy = other.Y - c.Y;
                spot = Math.Abs(dx) >= Math.Abs(dy) ? (dx >= 0 ? MiddleRight : MiddleLeft) : (dy >= 0 ? MiddleBottom : MiddleTop);
            }
            return SpotPoint(b, spot);
        }

        public override void Paint(Graphics g, GoView view)
        {
            var r = Bounds;
            switch (style)
            {
                case GoPortStyle.Object:
                    if (portObject != null)
                    {
                        portObject.Bounds = r;
                        portObject.Paint(g, view);
                    }
                    break;
                case GoPortStyle.Rectangle:
                    if (brush != null) g.FillRectangle(brush, r);
                    if (pen != null) g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
                    break;
                case GoPortStyle.Triangle:
                    var pts = new[] { new PointF(r.X, r.Y), new PointF(r.Right, r.Y + r.Height / 2), new PointF(r.X, r.Bottom) };
                    if (brush != null) g.FillPolygon(brush, pts);
                    if (pen != null) g.DrawPolygon(pen, pts);
                    break;
                case GoPortStyle.Ellipse:
                    if (brush != null) g.FillEllipse(brush, r);
                    if (pen != null) g.DrawEllipse(pen, r);
                    break;
            }
        }
    }

    public class GoGeneralNodePortLabel : GoText
    {
        public GoGeneralNodePortLabel()
        {
            Selectable = false;
            FontSize = 7;
        }
    }

    /// <summary>A port on the left (input) or right (output) side of a GoGeneralNode, with an optional label.</summary>
    public class GoGeneralNodePort : GoPort
    {
        private bool leftSide;
        private string name;

        public GoGeneralNodePort()
        {
            LeftSide = false;
        }

        public bool LeftSide
        {
            get { return leftSide; }
            set { leftSide = value; FromSpot = ToSpot = value ? MiddleLeft : MiddleRight; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; if (Label != null) Label.Text = value ?? string.Empty; }
        }

        public GoGeneralNodePortLabel Label { get; internal set; }

        public float PortAndLabelHeight
        {
            get { return Math.Max(Height, Label != null && Label.Visible ? Label.Height : 0) + 4; }
        }

        public virtual void LayoutLabel()
        {
            var l = Label;
            if (l == null) return;
            if (leftSide)
            {
                var p = GetSpotLocation(MiddleRight);
                l.SetSpotLocation(MiddleLeft, new PointF(p.X + 2, p.Y));
            }
            else
            {
                var p = GetSpotLocation(MiddleLeft);
                l.SetSpotLocation(MiddleRight, new PointF(p.X - 2, p.Y));
            }
        }
    }

    /// <summary>A node made of an icon, optional top and bottom labels, and input ports left / output ports right.</summary>
    public class GoGeneralNode : GoNode
    {
        private GoObject icon;
        private GoText topLabel, bottomLabel;
        private readonly List<GoGeneralNodePort> leftPorts = new List<GoGeneralNodePort>();
        private readonly List<GoGeneralNodePort> rightPorts = new List<GoGeneralNodePort>();
        private Orientation orientation = Orientation.Horizontal;

        /// <summary>Builds the icon (image named iconname in res, else a plain box), the labels and the ports.</summary>
        public virtual void Initialize(ResourceManager res, string iconname, string toplabel, string bottomlabel, int numinports, int numoutports)
        {
            bool wasInitializing = Initializing;
            Initializing = true;
            try
            {
                Icon = CreateIcon(res, iconname);
                TopLabel = toplabel != null ? CreateLabel(true, toplabel) : null;
                BottomLabel = bottomlabel != null ? CreateLabel(false, bottomlabel) : null;
                for (int i = 0; i < numinports; i++) AddLeftPort(MakePort(true));
                for (int i = 0; i < numoutports; i++) AddRightPort(MakePort(false));
            }
            finally
            {
                Initializing = wasInitializing;
            }
            if (!Initializing) RunLayout(null);
        }

        private static GoObject CreateIcon(ResourceManager res, string iconname)
        {
            var img = res != null && iconname != null ? res.GetObject(iconname) as Image : null;
            if (img != null) return new GoImage { Image = img, Selectable = false };
            return new GoRectangle { Size = new SizeF(40, 40), Brush = Brushes.LightSteelBlue, Selectable = false };
        }

        public Orientation Orientation
        {
            get { return orientation; }
            set { orientation = value; if (!Initializing) RunLayout(null); }
        }

        public GoObject Icon
        {
            get { return icon; }
            set { ReplacePart(ref icon, value); }
        }

        public GoText TopLabel
        {
            get { return topLabel; }
            set { ReplacePart(ref topLabel, value); }
        }

        public GoText BottomLabel
        {
            get { return bottomLabel; }
            set { ReplacePart(ref bottomLabel, value); }
        }

        public override GoText Label
        {
            get { return topLabel ?? bottomLabel; }
            set { if (topLabel != null) TopLabel = value; else BottomLabel = value; }
        }

        private void ReplacePart<T>(ref T field, T value) where T : GoObject
        {
            var old = field;
            if (old == value) return;
            field = value;
            if (value != null)
            {
                if (old != null)
                {
                    value.Center = old.Center;
                    InsertBefore(old, value);
                }
                else
                {
                    if (value.Bounds.Location == PointF.Empty) value.Position = Position;
                    Add(value);
                }
            }
            if (old != null && old.Parent == this) base.Remove(old);
        }

        public int LeftPortsCount
        {
            get { return leftPorts.Count; }
        }

        public int RightPortsCount
        {
            get { return rightPorts.Count; }
        }

        public GoGeneralNodePort GetLeftPort(int i)
        {
            return i >= 0 && i < leftPorts.Count ? leftPorts[i] : null;
        }

        public GoGeneralNodePort GetRightPort(int i)
        {
            return i >= 0 && i < rightPorts.Count ? rightPorts[i] : null;
        }

        public virtual void AddLeftPort(GoGeneralNodePort port)
        {
            AddPort(leftPorts, port);
        }

        public virtual void AddRightPort(GoGeneralNodePort port)
        {
            AddPort(rightPorts, port);
        }

        private void AddPort(List<GoGeneralNodePort> list, GoGeneralNodePort port)
        {
            if (port == null || list.Contains(port)) return;
            list.Add(port);
            if (port.Label != null) Add(port.Label);
            Add(port);
        }

        public virtual void RemoveLeftPort(int i)
        {
            var p = GetLeftPort(i);
            if (p != null) Remove(p);
        }

        public virtual void RemoveRightPort(int i)
        {
            var p = GetRightPort(i);
            if (p != null) Remove(p);
        }

        public override bool Remove(GoObject obj)
        {
            if (obj == null || obj.Parent != this) return false;
            var port = obj as GoGeneralNodePort;
            if (port != null)
            {
                leftPorts.Remove(port);
                rightPorts.Remove(port);
                if (port.Label != null && port.Label.Parent == this) base.Remove(port.Label);
            }
            if (obj == icon) icon = null;
            if (obj == topLabel) topLabel = null;
            if (obj == bottomLabel) bottomLabel = null;
            return base.Remove(obj);
        }

        /// <summary>Creates a port and its label (if any).</summary>
        public virtual GoGeneralNodePort MakePort(bool input)
        {
            var p = CreatePort(input);
            if (p == null) return null;
            var label = CreatePortLabel(input);
            if (label != null)
            {
                p.Label = label;
                label.Text = p.Name ?? string.Empty;
            }
            return p;
        }

        protected virtual GoGeneralNodePort CreatePort(bool input)
        {
            return new GoGeneralNodePort { LeftSide = input, IsValidFrom = !input, IsValidTo = input, Brush = Brushes.Black };
        }

        protected virtual GoGeneralNodePortLabel CreatePortLabel(bool input)
        {
            return new GoGeneralNodePortLabel();
        }

        protected virtual GoText CreateLabel(bool top, string text)
        {
            return new GoText { Text = text, Selectable = false, Alignment = top ? MiddleBottom : MiddleTop };
        }

        /// <summary>Labels above/below the icon, ports spread along its left and right sides (top and bottom when vertical).</summary>
        public override void LayoutChildren(GoObject childchanged)
        {
            if (Initializing) return;
            RectangleF core;
            if (icon != null && icon.Visible)
            {
                core = icon.Bounds;
            }
            else
            {
                if (topLabel == null && bottomLabel == null) return;
                if (topLabel != null && bottomLabel != null)
                    bottomLabel.SetSpotLocation(MiddleTop, new PointF(topLabel.Center.X, topLabel.Bottom + 2));
                core = topLabel == null ? bottomLabel.Bounds : bottomLabel == null ? topLabel.Bounds
                    : RectangleF.Union(topLabel.Bounds, bottomLabel.Bounds);
            }
            bool horizontal = orientation == Orientation.Horizontal;
            float cx = core.X + core.Width / 2, cy = core.Y + core.Height / 2;
            if (icon != null && icon.Visible)
            {
                if (horizontal)
                {
                    if (topLabel != null) topLabel.SetSpotLocation(MiddleBottom, new PointF(cx, core.Y - 2));
                    if (bottomLabel != null) bottomLabel.SetSpotLocation(MiddleTop, new PointF(cx, core.Bottom + 2));
                }
                else
                {
                    if (topLabel != null) topLabel.SetSpotLocation(MiddleRight, new PointF(core.X - 2, cy));
                    if (bottomLabel != null) bottomLabel.SetSpotLocation(MiddleLeft, new PointF(core.Right + 2, cy));
                }
            }
            SpreadPorts(leftPorts, core, horizontal, true);
            SpreadPorts(rightPorts, core, horizontal, false);
        }

        private static void SpreadPorts(List<GoGeneralNodePort> ports, RectangleF core, bool horizontal, bool first)
        {
            var visible = ports.Where(p => p.Visible).ToList();
            for (int i = 0; i < visible.Count; i++)
            {
                float f = (i + 1f) / (visible.Count + 1f);
                var p = visible[i];
                if (horizontal)
                    p.SetSpotLocation(first ? MiddleRight : MiddleLeft, new PointF(first ? core.X : core.Right, core.Y + core.Height * f));
                else
                    p.SetSpotLocation(first ? MiddleBottom : MiddleTop, new PointF(core.X + core.Width * f, first ? core.Y : core.Bottom));
                p.LayoutLabel();
            }
        }
    }

    public class GoSubGraphBase : GoNode
    {
        /// <summary>The nearest subgraph that holds obj.</summary>
        public static GoSubGraphBase FindParentSubGraph(GoObject obj)
        {
            for (var p = obj != null ? obj.Parent : null; p != null; p = p.Parent)
                if (p is GoSubGraphBase) return (GoSubGraphBase)p;
            return null;
        }
    }

    /// <summary>The +/- box of a subgraph; clicking it collapses or expands the subgraph.</summary>
    public class GoSubGraphHandle : GoObject
    {
        public GoSubGraphHandle()
        {
            Selectable = false;
            Deletable = false;
            Resizable = false;
            Size = new SizeF(10, 10);
        }

        internal override bool OnSingleClick(GoInputEventArgs evt, GoView view)
        {
            var sg = Parent as GoSubGraph;
            if (sg == null) return false;
            if (sg.IsExpanded) sg.Collapse();
            else sg.Expand();
            return true;
        }

        public override void Paint(Graphics g, GoView view)
        {
            var r = Bounds;
            g.FillRectangle(Brushes.White, r);
            g.DrawRectangle(Pens.DimGray, r.X, r.Y, r.Width, r.Height);
            float cy = r.Y + r.Height / 2, cx = r.X + r.Width / 2;
            g.DrawLine(Pens.Black, r.X + 2, cy, r.Right - 2, cy);
            var sg = Parent as GoSubGraph;
            if (sg != null && !sg.IsExpanded) g.DrawLine(Pens.Black, cx, r.Y + 2, cx, r.Bottom - 2);
        }
    }

    /// <summary>
    /// A node that holds other nodes and links inside a border (the children plus margins and a header with the
    /// handle and label). Collapsing hides the members and shows a collapsed object instead.
    /// </summary>
    public class GoSubGraph : GoSubGraphBase
    {
        internal const int ChangedExpanded = 2201;

        private GoText label;
        private readonly GoSubGraphHandle handle;
        private GoObject collapsedObject;
        private bool expanded = true;
        private RectangleF border = new RectangleF(0, 0, 100, 60);
        private RectangleF userRect;
        private readonly Dictionary<GoObject, bool> hidden = new Dictionary<GoObject, bool>();
        private SizeF topLeftMargin = new SizeF(4, 4), bottomRightMargin = new SizeF(4, 4);
        private SizeF collapsedTopLeftMargin = new SizeF(2, 2), collapsedBottomRightMargin = new SizeF(2, 2);

        public GoSubGraph()
        {
            Initializing = true;
            handle = new GoSubGraphHandle();
            Add(handle);
            label = CreateLabel();
            if (label != null) Add(label);
            Initializing = false;
            CollapsedSize = new SizeF(40, 30);
            BackgroundColor = Color.FromArgb(242, 246, 252);
            RunLayout(null);
        }

        public SizeF TopLeftMargin { get { return topLeftMargin; } set { topLeftMargin = value; Relayout(); } }
        public SizeF BottomRightMargin { get { return bottomRightMargin; } set { bottomRightMargin = value; Relayout(); } }
        public SizeF CollapsedTopLeftMargin { get { return collapsedTopLeftMargin; } set { collapsedTopLeftMargin = value; Relayout(); } }
        public SizeF CollapsedBottomRightMargin { get { return collapsedBottomRightMargin; } set { collapsedBottomRightMargin = value; Relayout(); } }
        public SizeF Corner { get; set; }
        public bool PickableBackground { get; set; }
        public SizeF CollapsedSize { get; set; }
        internal Color BackgroundColor { get; set; }

        private void Relayout()
        {
            if (!Initializing) RunLayout(null);
        }

        public override GoText Label
        {
            get { return label; }
            set
            {
                if (label == value) return;
                var old = label;
                label = value;
                if (old != null && old.Parent == this) Remove(old);
                if (value != null) Add(value);
            }
        }

        public GoObject Handle
        {
            get { return handle; }
        }

        public bool IsExpanded
        {
            get { return expanded; }
        }

        protected virtual GoText CreateLabel()
        {
            return new GoText { Selectable = false, Bold = true, Editable = true };
        }

        protected virtual GoObject CreateCollapsedObject()
        {
            return new GoRectangle { Selectable = false, Visible = false, Brush = Brushes.LightSteelBlue, Size = CollapsedSize };
        }

        private float HeaderHeight
        {
            get { return Math.Max(handle.Height, label != null && label.Visible ? label.Height : 0) + 2; }
        }

        /// <summary>The border rectangle: members plus margins and header when expanded, the collapsed object plus margins otherwise.</summary>
        public virtual RectangleF ComputeBorder()
        {
            if (!expanded)
            {
                var cr = collapsedObject != null ? collapsedObject.Bounds
                    : new RectangleF(border.X + collapsedTopLeftMargin.Width, border.Y + collapsedTopLeftMargin.Height, CollapsedSize.Width, CollapsedSize.Height);
                return new RectangleF(cr.X - collapsedTopLeftMargin.Width, cr.Y - collapsedTopLeftMargin.Height,
                    cr.Width + collapsedTopLeftMargin.Width + collapsedBottomRightMargin.Width,
                    cr.Height + collapsedTopLeftMargin.Height + collapsedBottomRightMargin.Height);
            }
            RectangleF? inside = null;
            foreach (var c in Children)
            {
                if (ComputeInsideMarginsSkip(c)) continue;
                inside = inside.HasValue ? RectangleF.Union(inside.Value, c.Bounds) : c.Bounds;
            }
            float header = HeaderHeight;
            RectangleF r;
            if (inside.HasValue)
            {
                var i = inside.Value;
                r = new RectangleF(i.X - topLeftMargin.Width, i.Y - topLeftMargin.Height - header,
                    i.Width + topLeftMargin.Width + bottomRightMargin.Width, i.Height + topLeftMargin.Height + header + bottomRightMargin.Height);
            }
            else
            {
                r = new RectangleF(border.X, border.Y, 0, 0);
            }
            float minW = handle.Width + 6 + (label != null && label.Visible ? label.Width : 0) + topLeftMargin.Width + bottomRightMargin.Width;
            float minH = header + topLeftMargin.Height + bottomRightMargin.Height + 20;
            r.Width = Math.Max(r.Width, Math.Max(minW, 60));
            r.Height = Math.Max(r.Height, minH);
            if (userRect.Width > 0 && userRect.Height > 0) r = RectangleF.Union(r, userRect);
            return r;
        }

        internal override RectangleF? ComputeBounds()
        {
            var b = base.ComputeBounds();
            var r = ComputeBorder();
            return b.HasValue ? RectangleF.Union(b.Value, r) : r;
        }

        internal override void MoveChildren(float dx, float dy)
        {
            border.Offset(dx, dy);
            if (userRect.Width > 0) userRect.Offset(dx, dy);
            base.MoveChildren(dx, dy);
        }

        internal override void RescaleChildren(RectangleF old, RectangleF now)
        {
            MoveChildren(now.X - old.X, now.Y - old.Y);
        }

        public override void LayoutChildren(GoObject childchanged)
        {
            if (Initializing) return;
            var b = ComputeBorder();
            border = b;
            LayoutHandle();
            if (label != null && label.Visible)
            {
                if (expanded) label.Position = new PointF(b.X + handle.Width + 4, b.Y + 1);
                else label.SetSpotLocation(MiddleTop, new PointF(b.X + b.Width / 2, b.Bottom + 2));
            }
        }

        public virtual void LayoutHandle()
        {
            handle.Position = ComputeBorder().Location;
        }

        /// <summary>Resizing sets the smallest border the subgraph keeps around its members.</summary>
        public override void DoResize(GoView view, RectangleF origRect, PointF newPoint, int whichHandle, GoInputState evttype, SizeF min, SizeF max)
        {
            if (!expanded) return;
            // origRect is the whole subgraph (ports stick out of the border); keep those insets out of the border.
            var cur = Bounds;
            var bd = ComputeBorder();
            var r = ComputeResize(origRect, newPoint, whichHandle, min, max);
            userRect = RectangleF.FromLTRB(r.Left + bd.X - cur.X, r.Top + bd.Y - cur.Y, r.Right - (cur.Right - bd.Right), r.Bottom - (cur.Bottom - bd.Bottom));
            RunLayout(null);
        }

        public virtual void Collapse()
        {
            if (!expanded) return;
            PrepareCollapse();
            var sgrect = ComputeBorder();
            bool wasInitializing = Initializing;
            Initializing = true;
            try
            {
                if (collapsedObject == null)
                {
                    collapsedObject = CreateCollapsedObject();
                    if (collapsedObject != null) Add(collapsedObject);
                }
                foreach (var c in Children.ToArray())
                {
                    if (c == handle || c == label || c == collapsedObject) continue;
                    CollapseChild(c, sgrect);
                }
                expanded = false;
                FinishCollapse(sgrect);
            }
            finally
            {
                Initializing = wasInitializing;
            }
            RunLayout(null);
            Changed(ChangedExpanded, 1, null, sgrect, 0, null, Bounds);
        }

        public virtual void Expand()
        {
            if (expanded) return;
            var hpos = handle.Position;
            var old = Bounds;
            bool wasInitializing = Initializing;
            Initializing = true;
            try
            {
                expanded = true;
                foreach (var kv in hidden.ToList())
                    if (kv.Key.Parent == this) kv.Key.Visible = kv.Value;
                hidden.Clear();
                if (collapsedObject != null) collapsedObject.Visible = false;
                FinishExpand(hpos);
            }
            finally
            {
                Initializing = wasInitializing;
            }
            RunLayout(null);
            Changed(ChangedExpanded, 0, null, old, 1, null, Bounds);
        }

        protected virtual void PrepareCollapse()
        {
        }

        protected virtual void CollapseChild(GoObject child, RectangleF sgrect)
        {
            if (!hidden.ContainsKey(child)) hidden[child] = child.Visible;
            child.Visible = false;
        }

        /// <summary>Shows the collapsed object at the top-left of the former border.</summary>
        protected virtual void FinishCollapse(RectangleF sgrect)
        {
            if (collapsedObject == null) return;
            var s = ComputeCollapsedSize(true);
            collapsedObject.Bounds = new RectangleF(sgrect.X + collapsedTopLeftMargin.Width, sgrect.Y + collapsedTopLeftMargin.Height, s.Width, s.Height);
            collapsedObject.Visible = true;
        }

        /// <summary>Keeps the handle where it was: the subgraph reopens around its members.</summary>
        protected virtual void FinishExpand(PointF hpos)
        {
        }

        public virtual SizeF ComputeCollapsedSize(bool visible)
        {
            if (collapsedObject != null && collapsedObject.Width > 0 && collapsedObject.Height > 0) return collapsedObject.Size;
            bool any = Children.Any(c => !ComputeCollapsedSizeSkip(c));
            return any ? CollapsedSize : new SizeF(Math.Min(CollapsedSize.Width, 20), Math.Min(CollapsedSize.Height, 20));
        }

        protected virtual bool ComputeInsideMarginsSkip(GoObject child)
        {
            return child == handle || child == label || child == collapsedObject || !child.Visible;
        }

        protected virtual bool ComputeCollapsedSizeSkip(GoObject child)
        {
            return child == handle || child == label || child == collapsedObject;
        }

        /// <summary>With PickableBackground, the band between the border and the inner margins picks the subgraph.</summary>
        internal override bool PicksBackground(PointF p)
        {
            if (!PickableBackground) return false;
            var b = ComputeBorder();
            if (!b.Contains(p)) return false;
            var tl = expanded ? topLeftMargin : collapsedTopLeftMargin;
            var br = expanded ? bottomRightMargin : collapsedBottomRightMargin;
            float header = expanded ? HeaderHeight : 0;
            var inner = new RectangleF(b.X + tl.Width, b.Y + tl.Height + header, b.Width - tl.Width - br.Width, b.Height - tl.Height - br.Height - header);
            return !inner.Contains(p);
        }

        public override void Paint(Graphics g, GoView view)
        {
            var b = ComputeBorder();
            if (DrawsShadow && view != null)
            {
                using (var sb = new SolidBrush(view.ShadowColor))
                using (var sp = RoundRect(new RectangleF(b.X + view.ShadowOffset.Width, b.Y + view.ShadowOffset.Height, b.Width, b.Height)))
                    g.FillPath(sb, sp);
            }
            using (var path = RoundRect(b))
            using (var fill = new SolidBrush(BackgroundColor))
            {
                g.FillPath(fill, path);
                g.DrawPath(Pens.SlateGray, path);
            }
            PaintChildren(g, view);
        }

        private GraphicsPath RoundRect(RectangleF r)
        {
            var path = new GraphicsPath();
            float rx = Math.Min(Corner.Width, r.Width / 2) * 2, ry = Math.Min(Corner.Height, r.Height / 2) * 2;
            if (rx <= 0 || ry <= 0)
            {
                path.AddRectangle(r);
                return path;
            }
            path.AddArc(r.X, r.Y, rx, ry, 180, 90);
            path.AddArc(r.Right - rx, r.Y, rx, ry, 270, 90);
            path.AddArc(r.Right - rx, r.Bottom - ry, rx, ry, 0, 90);
            path.AddArc(r.X, r.Bottom - ry, rx, ry, 90, 90);
            path.CloseFigure();
            return path;
        }
    }
}
