// Stand-in for the Northwoods GoDiagram library: the mouse and keyboard tools of a view (manager, selecting, rubber-banding, dragging, resizing, panning, context click, linking, relinking).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Northwoods.Go
{
    public interface IGoTool
    {
        GoView View { get; set; }
        bool CanStart();
        void Start();
        void Stop();
        void DoMouseDown();
        void DoMouseMove();
        void DoMouseUp();
        void DoKeyDown();
        void DoCancelMouse();
    }

    /// <summary>Base of the tools: a tool becomes the view's Tool while it runs and hands back to the default tool when it stops.</summary>
    public abstract class GoTool : IGoTool
    {
        protected GoTool(GoView view)
        {
            View = view;
        }

        public GoView View { get; set; }

        public GoSelection Selection
        {
            get { return View != null ? View.Selection : null; }
        }

        public GoInputEventArgs LastInput
        {
            get { return View.LastInput; }
        }

        internal GoInputEventArgs FirstInput
        {
            get { return View.FirstInput; }
        }

        public virtual bool CanStart() { return false; }
        public virtual void Start() { }
        public virtual void Stop() { }
        public virtual void DoMouseDown() { }
        public virtual void DoMouseMove() { }
        public virtual void DoMouseUp() { StopTool(); }

        public virtual void DoKeyDown()
        {
            if (LastInput.Key == Keys.Escape) DoCancelMouse();
        }

        public virtual void DoCancelMouse()
        {
            StopTool();
        }

        public void StopTool()
        {
            if (View != null && View.Tool == this) View.Tool = null;
        }

        internal bool Dragged
        {
            get
            {
                var a = FirstInput.ViewPoint;
                var b = LastInput.ViewPoint;
                return Math.Abs(a.X - b.X) > 3 || Math.Abs(a.Y - b.Y) > 3;
            }
        }

        internal bool LeftButton
        {
            get { return LastInput.Buttons == MouseButtons.Left; }
        }

        internal virtual void PaintOverlay(Graphics g)
        {
        }
    }

    /// <summary>The default tool: starts the first tool of the view's down/move/up lists that can start; Delete, F2 and Esc.</summary>
    public class GoToolManager : GoTool
    {
        public GoToolManager(GoView view) : base(view)
        {
        }

        public override bool CanStart()
        {
            return true;
        }

        private void StartFirst(IList<IGoTool> tools, Action<IGoTool> act)
        {
            if (View == null || tools == null) return;
            foreach (var t in tools.ToArray())
            {
                if (t == null || t.View == null || !t.CanStart()) continue;
                View.Tool = t;
                act(t);
                return;
            }
        }

        public override void DoMouseDown()
        {
            if (View != null) StartFirst(View.MouseDownTools, t => t.DoMouseDown());
        }

        public override void DoMouseMove()
        {
            if (View != null && View.IsMouseDown) StartFirst(View.MouseMoveTools, t => t.DoMouseMove());
        }

        public override void DoMouseUp()
        {
            if (View != null) StartFirst(View.MouseUpTools, t => t.DoMouseUp());
        }

        /// <summary>
        /// Only Delete, F2 and Escape are handled in this stub, unlike GoDiagram's tool manager,
        /// which also maps keys such as Ctrl-A, Ctrl-C, Ctrl-X, Ctrl-V, Ctrl-Z and Ctrl-Y to
        /// select-all, clipboard and undo commands; any other key does nothing here.
        /// </summary>
        public override void DoKeyDown()
        {
            if (View == null) return;
            switch (View.LastInput.Key)
            {
                case Keys.Delete:
                    View.EditDelete();
                    break;
                case Keys.F2:
                    View.EditEdit();
                    break;
                case Keys.Escape:
                    View.Selection.Clear();
                    break;
            }
        }
    }

    /// <summary>On mouse up: clicking a subgraph handle toggles it; else selects (Ctrl toggles, Shift adds), edits a selected object's text, or clears on the background.</summary>
    public class GoToolSelecting : GoTool
    {
        public GoToolSelecting(GoView view) : base(view)
        {
        }

        public override bool CanStart()
        {
            return LeftButton && View.CanSelectObjects();
        }

        public override void DoMouseUp()
        {
            var v = View;
            var e = new GoInputEventArgs(LastInput);
            var deep = v.PickObject(e.DocPoint, false);
            for (var o = deep; o != null; o = o.Parent)
            {
                if (o.OnSingleClick(e, v)) { StopTool(); return; }
            }
            var obj = v.PickObject(e.DocPoint, true);
            if (obj == null)
            {
                if (!e.Control && !e.Shift) Selection.Clear();
                v.RaiseBackgroundSingleClicked(e);
            }
            else if (e.Control)
            {
                if (Selection.Contains(obj)) Selection.Remove(obj);
                else Selection.Add(obj);
            }
            else if (e.Shift)
            {
                Selection.Add(obj);
            }
            else
            {
                var text = deep as GoText;
                bool editable = text != null && !e.DoubleClick && !FirstInput.DoubleClick && Selection.Contains(obj) && text.CanEdit() && v.CanEditObjects()
                    && (text == obj || text.IsChildOf(obj));
                if (editable)
                {
                    StopTool();
                    v.StartEditing(text);
                    return;
                }
                if (!(Selection.Count == 1 && Selection.First == obj)) Selection.Select(obj);
            }
            StopTool();
        }
    }

    /// <summary>Right button: selects the object under the mouse (keeping a multi-selection that holds it unless SingleSelection), then a context click on release.</summary>
    public class GoToolContext : GoTool
    {
        public GoToolContext(GoView view) : base(view)
        {
            SingleSelection = true;
        }

        public bool SingleSelection { get; set; }

        public override bool CanStart()
        {
            return LastInput.Buttons == MouseButtons.Right;
        }

        public override void DoMouseDown()
        {
            var obj = View.PickObject(LastInput.DocPoint, true);
            if (obj == null || !View.CanSelectObjects()) return;
            if (SingleSelection || !Selection.Contains(obj))
            {
                if (!(Selection.Count == 1 && Selection.First == obj)) Selection.Select(obj);
            }
        }

        public override void DoMouseUp()
        {
            var evt = new GoInputEventArgs(LastInput);
            StopTool();
            View.DoContextClick(evt);
        }
    }

    /// <summary>Middle button drag scrolls the view.</summary>
    public class GoToolPanning : GoTool
    {
        private PointF startPosition;
        private Point origin;

        public GoToolPanning(GoView view) : base(view)
        {
        }

        public override bool CanStart()
        {
            return LastInput.Buttons == MouseButtons.Middle;
        }

        public override void Start()
        {
            startPosition = View.DocPosition;
            origin = LastInput.ViewPoint;
            View.Cursor = Cursors.SizeAll;
        }

        public override void DoMouseMove()
        {
            var p = LastInput.ViewPoint;
            View.DocPosition = new PointF(startPosition.X - (p.X - origin.X) / View.DocScale, startPosition.Y - (p.Y - origin.Y) / View.DocScale);
        }

        public override void Stop()
        {
            if (View != null) View.Cursor = Cursors.Default;
        }
    }

    /// <summary>Left drag on the background draws a rectangle and selects the objects inside it.</summary>
    public class GoToolRubberBanding : GoTool
    {
        private RectangleF box;

        public GoToolRubberBanding(GoView view) : base(view)
        {
        }

        public override bool CanStart()
        {
            return LeftButton && Dragged && View.CanSelectObjects() && View.PickObject(FirstInput.DocPoint, true) == null;
        }

        private RectangleF Box
        {
            get
            {
                PointF a = FirstInput.DocPoint, b = LastInput.DocPoint;
                return RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
            }
        }

        public override void DoMouseMove()
        {
            box = Box;
            View.Invalidate();
        }

        public override void DoMouseUp()
        {
            box = Box;
            var e = LastInput;
            if (!e.Control && !e.Shift) Selection.Clear();
            if (View.Document != null)
                foreach (var o in View.Document) SelectInside(o);
            StopTool();
        }

        private void SelectInside(GoObject o)
        {
            if (!o.CanView()) return;
            if (box.Contains(o.Bounds) && o.CanSelect())
            {
                Selection.Add(o);
                return;
            }
            var sg = o as GoSubGraph;
            if (sg != null && sg.IsExpanded)
                foreach (var c in sg) SelectInside(c);
        }

        internal override void PaintOverlay(Graphics g)
        {
            using (var pen = new Pen(Color.Black, 1) { DashStyle = DashStyle.Dot })
                g.DrawRectangle(pen, box.X, box.Y, box.Width, box.Height);
        }
    }

    /// <summary>Left drag on an object: selects it if needed and moves the movable selection (live when DragsRealtime); SelectionMoved at the end.</summary>
    public class GoToolDragging : GoTool
    {
        private readonly List<KeyValuePair<GoObject, PointF>> moving = new List<KeyValuePair<GoObject, PointF>>();
        private SizeF offset;

        public GoToolDragging(GoView view) : base(view)
        {
        }

        public override bool CanStart()
        {
            return LeftButton && Dragged && View.PickObject(FirstInput.DocPoint, true) != null;
        }

        public override void Start()
        {
            moving.Clear();
            offset = SizeF.Empty;
            var obj = View.PickObject(FirstInput.DocPoint, true);
            if (obj != null && !Selection.Contains(obj))
            {
                if (FirstInput.Control || FirstInput.Shift) Selection.Add(obj);
                else Selection.Select(obj);
            }
            if (!View.CanMoveObjects()) return;
            var sel = Selection.ToList();
            foreach (var o in sel)
            {
                if (o is IGoLink || !o.CanMove() || o.Document != View.Document) continue;
                if (sel.Any(other => other != o && o.IsChildOf(other))) continue;
                moving.Add(new KeyValuePair<GoObject, PointF>(o, o.Location));
            }
        }

        private void MoveBy(SizeF d)
        {
            foreach (var kv in moving)
            {
                if (kv.Key.Document == null) continue;
                kv.Key.DoMove(View, kv.Key.Location, new PointF(kv.Value.X + d.Width, kv.Value.Y + d.Height));
            }
        }

        private SizeF CurrentOffset
        {
            get { return new SizeF(LastInput.DocPoint.X - FirstInput.DocPoint.X, LastInput.DocPoint.Y - FirstInput.DocPoint.Y); }
        }

        public override void DoMouseMove()
        {
            offset = CurrentOffset;
            if (View.DragsRealtime) MoveBy(offset);
            else View.Invalidate();
        }

        public override void DoMouseUp()
        {
            offset = CurrentOffset;
            MoveBy(offset);
            bool moved = moving.Count > 0 && !offset.IsEmpty;
            moving.Clear();
            StopTool();
            if (moved) View.RaiseSelectionMoved();
        }

        public override void DoCancelMouse()
        {
            if (View.DragsRealtime) MoveBy(SizeF.Empty);
            moving.Clear();
            StopTool();
        }

        internal override void PaintOverlay(Graphics g)
        {
            if (View.DragsRealtime) return;
            using (var pen = new Pen(Color.Gray, 1) { DashStyle = DashStyle.Dash })
            {
                foreach (var kv in moving)
                {
                    var b = kv.Key.Bounds;
                    g.DrawRectangle(pen, b.X + offset.Width, b.Y + offset.Height, b.Width, b.Height);
                }
            }
        }
    }

    /// <summary>Left drag on a resize handle of a selected resizable object resizes it through DoResize.</summary>
    public class GoToolResizing : GoTool
    {
        private GoObject target;
        private int handle;
        private RectangleF original;

        public GoToolResizing(GoView view) : base(view)
        {
        }

        public override bool CanStart()
        {
            GoObject o;
            return LeftButton && View.ResizeHandleAt(LastInput.DocPoint, out o) != GoObject.NoSpot;
        }

        public override void Start()
        {
            handle = View.ResizeHandleAt(LastInput.DocPoint, out target);
            original = target != null ? target.SelectionObject.Bounds : RectangleF.Empty;
        }

        private void Resize(GoInputState state, PointF p)
        {
            if (target == null || target.Document == null) return;
            target.DoResize(View, original, p, handle, state, new SizeF(10, 10), new SizeF(100000, 100000));
        }

        public override void DoMouseMove()
        {
            Resize(GoInputState.Continue, LastInput.DocPoint);
        }

        public override void DoMouseUp()
        {
            Resize(GoInputState.Finish, LastInput.DocPoint);
            target = null;
            StopTool();
        }

        public override void DoCancelMouse()
        {
            Resize(GoInputState.Cancel, GoObject.SpotPoint(original, handle));
            target = null;
            StopTool();
        }
    }

    /// <summary>Shared part of the linking tools: port finding, link validity and the rubber line.</summary>
    public abstract class GoToolLinking : GoTool
    {
        private const float Reach = 10;

        protected GoToolLinking(GoView view) : base(view)
        {
            Forwards = true;
        }

        /// <summary>The port the drawn line starts from (the port that stays, when relinking).</summary>
        public IGoPort OriginalStartPort { get; protected set; }

        /// <summary>The port at the moving end when relinking (null for a new link).</summary>
        public IGoPort OriginalEndPort { get; protected set; }

        /// <summary>True when the line is drawn from a "from" port towards a "to" port.</summary>
        public bool Forwards { get; protected set; }

        public IGoLink Link { get; protected set; }

        internal IGoPort Target { get; set; }

        /// <summary>Both ports can link that way, they differ, and no other link already joins them in that direction.</summary>
        public virtual bool IsValidLink(IGoPort fromPort, IGoPort toPort)
        {
            if (fromPort == null || toPort == null || fromPort == toPort) return false;
            if (!fromPort.CanLinkFrom() || !toPort.CanLinkTo()) return false;
            foreach (var l in fromPort.Links)
                if (l != Link && l.FromPort == fromPort && l.ToPort == toPort) return false;
            return true;
        }

        /// <summary>Called when a relinked link is dropped where there is no port: the link is removed.</summary>
        public virtual void DoNoRelink(IGoLink oldlink, IGoPort fromPort, IGoPort toPort)
        {
            if (oldlink != null && oldlink.GoObject != null) oldlink.GoObject.Remove();
        }

        internal IGoPort PortAt(PointF p)
        {
            return GoView.FindPart<IGoPort>(View.PickObject(p, false));
        }

        private bool Fits(IGoPort candidate)
        {
            return Forwards ? IsValidLink(OriginalStartPort, candidate) : IsValidLink(candidate, OriginalStartPort);
        }

        /// <summary>The valid port under p, or else the nearest valid port within reach.</summary>
        internal IGoPort FindTarget(PointF p)
        {
            var direct = PortAt(p);
            if (direct != null && Fits(direct)) return direct;
            IGoPort best = null;
            float bestDist = Reach / View.DocScale;
            foreach (var port in View.AllObjects().OfType<IGoPort>())
            {
                var b = port.GoObject.Bounds;
                float dx = Math.Max(0, Math.Max(b.Left - p.X, p.X - b.Right)), dy = Math.Max(0, Math.Max(b.Top - p.Y, p.Y - b.Bottom));
                float d = (float)Math.Sqrt(dx * dx + dy * dy);
                if (d <= bestDist && Fits(port))
                {
                    best = port;
                    bestDist = d;
                }
            }
            return best;
        }

        internal static PointF PortPoint(IGoPort port, bool from, PointF towards)
        {
            var gp = port.GoObject as GoPort;
            int spot;
            return gp != null ? gp.LinkPoint(from, towards, out spot) : port.GoObject.Center;
        }

        internal override void PaintOverlay(Graphics g)
        {
            if (OriginalStartPort == null) return;
            var end = Target != null ? Target.GoObject.Center : LastInput.DocPoint;
            var start = PortPoint(OriginalStartPort, Forwards, end);
            if (Target != null) end = PortPoint(Target, !Forwards, start);
            using (var pen = new Pen(Target != null ? Color.Blue : Color.Gray, 1) { DashStyle = DashStyle.Dash })
                g.DrawLine(pen, start, end);
        }
    }

    /// <summary>Left drag from a port that can link draws a new link; on release over a valid port the view's CreateLink makes it.</summary>
    public class GoToolLinkingNew : GoToolLinking
    {
        public GoToolLinkingNew(GoView view) : base(view)
        {
        }

        public override bool CanStart()
        {
            if (!LeftButton || !View.CanLinkObjects()) return false;
            var p = PortAt(LastInput.DocPoint);
            return p != null && (p.CanLinkFrom() || p.CanLinkTo());
        }

        public override void Start()
        {
            var p = PortAt(LastInput.DocPoint);
            OriginalStartPort = p;
            OriginalEndPort = null;
            Forwards = p == null || p.CanLinkFrom();
            Link = null;
            Target = null;
        }

        public override void DoMouseMove()
        {
            Target = FindTarget(LastInput.DocPoint);
            View.Invalidate();
        }

        public override void DoMouseUp()
        {
            var target = FindTarget(LastInput.DocPoint);
            var start = OriginalStartPort;
            IGoLink link = null;
            if (target != null && start != null)
                link = Forwards ? View.CreateLink(start, target) : View.CreateLink(target, start);
            if (link != null && link.GoObject != null) View.RaiseLinkCreated(link.GoObject);
            StopTool();
        }

        public override void Stop()
        {
            OriginalStartPort = null;
            Target = null;
            if (View != null) View.Invalidate();
        }
    }

    /// <summary>Left drag on an end handle of a selected relinkable link moves that end to another port.</summary>
    public class GoToolRelinking : GoToolLinking
    {
        private bool detached;

        public GoToolRelinking(GoView view) : base(view)
        {
        }

        public override bool CanStart()
        {
            bool fromEnd;
            return LeftButton && View.CanLinkObjects() && View.RelinkHandleAt(LastInput.DocPoint, out fromEnd) != null;
        }

        public override void Start()
        {
            bool fromEnd;
            var link = View.RelinkHandleAt(LastInput.DocPoint, out fromEnd);
            Link = link;
            Target = null;
            if (link == null) return;
            Forwards = !fromEnd;
            OriginalStartPort = Forwards ? link.FromPort : link.ToPort;
            OriginalEndPort = Forwards ? link.ToPort : link.FromPort;
            // While the end is being moved the link does not count on its ports, so they can take it again.
            SetDetached(true);
        }

        private void SetDetached(bool value)
        {
            if (detached == value || Link == null) return;
            detached = value;
            foreach (var port in new[] { Link.FromPort, Link.ToPort })
            {
                var gp = port as GoPort;
                if (gp == null) continue;
                if (value) gp.DetachLink(Link);
                else gp.AttachLink(Link);
            }
        }

        public override void DoMouseMove()
        {
            Target = FindTarget(LastInput.DocPoint);
            View.Invalidate();
        }

        public override void DoMouseUp()
        {
            var link = Link;
            var p = LastInput.DocPoint;
            var target = FindTarget(p);
            bool nothingThere = target == null && PortAt(p) == null;
            SetDetached(false);
            if (link != null)
            {
                if (target != null && target != OriginalEndPort)
                {
                    if (Forwards) link.ToPort = target;
                    else link.FromPort = target;
                    View.RaiseLinkRelinked(link.GoObject);
                }
                else if (nothingThere)
                {
                    DoNoRelink(link, link.FromPort, link.ToPort);
                }
            }
            StopTool();
        }

        public override void Stop()
        {
            SetDetached(false);
            Target = null;
            if (View != null) View.Invalidate();
        }

        internal override void PaintOverlay(Graphics g)
        {
            if (Link != null) base.PaintOverlay(g);
        }
    }
}
