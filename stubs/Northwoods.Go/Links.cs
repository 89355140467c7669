// Stand-in for the Northwoods GoDiagram library: labeled links between ports, routed straight or orthogonally, with rounded corners, jump-overs and a mid label.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Northwoods.Go
{
    public enum GoStrokeStyle { Line, LineWithJumpOvers, RoundedLine, RoundedLineWithJumpOvers, RoundedRect }

    /// <summary>
    /// A link from FromPort to ToPort. Its route follows the ports (it cannot be moved on its own); MidLabel sits at
    /// the middle of the route. Observers are told of every reroute.
    /// </summary>
    public class GoLabeledLink : GoGroup, IGoLink
    {
        internal const int ChangedRoute = 1401;
        private const float Stub = 12;

        private IGoPort fromPort, toPort;
        private GoObject midLabel;
        private bool midLabelCentered, orthogonal;
        private GoStrokeStyle style = GoStrokeStyle.Line;
        /// <summary>
        /// The stub strokes its route with this Pen on the labeled link itself. In GoDiagram a
        /// GoLabeledLink holds a separate GoLink, its RealLink, which draws the stroke, and it also
        /// offers FromLabel and ToLabel besides MidLabel.
        /// </summary>
        private Pen pen = new Pen(Color.Black, 1);
        private readonly List<PointF> points = new List<PointF>();

        public GoLabeledLink()
        {
            Resizable = false;
            Reshapable = false;
        }

        public GoObject GoObject
        {
            get { return this; }
        }

        public IGoPort FromPort
        {
            get { return fromPort; }
            set
            {
                if (fromPort == value) return;
                var old = fromPort;
                fromPort = value;
                if (old != null) old.RemoveLink(this);
                if (value != null) value.AddDestinationLink(this);
                UpdateRoute();
            }
        }

        public IGoPort ToPort
        {
            get { return toPort; }
            set
            {
                if (toPort == value) return;
                var old = toPort;
                toPort = value;
                if (old != null) old.RemoveLink(this);
                if (value != null) value.AddSourceLink(this);
                UpdateRoute();
            }
        }

        public GoObject MidLabel
        {
            get { return midLabel; }
            set
            {
                if (midLabel == value) return;
                var old = midLabel;
                midLabel = value;
                if (old != null && old.Parent == this) Remove(old);
                if (value != null) Add(value);
                PlaceLabel();
            }
        }

        public bool MidLabelCentered
        {
            get { return midLabelCentered; }
            set { midLabelCentered = value; PlaceLabel(); }
        }

        public bool Relinkable { get; set; }

        public GoStrokeStyle Style
        {
            get { return style; }
            set { style = value; Repaint(); }
        }

        public bool Orthogonal
        {
            get { return orthogonal; }
            set { if (orthogonal != value) { orthogonal = value; UpdateRoute(); } }
        }

        public Pen Pen
        {
            get { return pen; }
            set { pen = value ?? new Pen(Color.Black, 1); Repaint(); }
        }

        internal IList<PointF> Points
        {
            get { return points; }
        }

        /// <summary>Links follow their ports: setting the bounds has no effect.</summary>
        public override RectangleF Bounds
        {
            get { return base.Bounds; }
            set { }
        }

        public void OnPortChanged(IGoPort port, int subhint, int oldI, object oldVal, RectangleF oldRect, int newI, object newVal, RectangleF newRect)
        {
            UpdateRoute();
        }

        internal void UpdateRoute()
        {
            var old = base.Bounds;
            ComputeRoute();
            PlaceLabel();
            UpdateBounds();
            Changed(ChangedRoute, 0, null, old, 0, null, base.Bounds);
        }

        private static PointF Dir(int spot)
        {
            switch (spot)
            {
                case MiddleLeft: return new PointF(-1, 0);
                case MiddleTop: return new PointF(0, -1);
                case MiddleBottom: return new PointF(0, 1);
                default: return new PointF(1, 0);
            }
        }

        private static PointF EndPoint(IGoPort port, bool from, PointF other, out int spot)
        {
            var gp = port.GoObject as GoPort;
            if (gp != null) return gp.LinkPoint(from, other, out spot);
            spot = NoSpot;
            return port.GoObject != null ? port.GoObject.Center : PointF.Empty;
        }

        private void ComputeRoute()
        {
            points.Clear();
            if (fromPort == null || toPort == null || fromPort.GoObject == null || toPort.GoObject == null) return;
            int fs, ts;
            var a = EndPoint(fromPort, true, toPort.GoObject.Center, out fs);
            var b = EndPoint(toPort, false, fromPort.GoObject.Center, out ts);
            if (!orthogonal || fs == NoSpot || ts == NoSpot)
            {
                points.Add(a);
                points.Add(b);
                return;
            }
            var da = Dir(fs);
            var db = Dir(ts);
            var a1 = new PointF(a.X + da.X * Stub, a.Y + da.Y * Stub);
            var b1 = new PointF(b.X + db.X * Stub, b.Y + db.Y * Stub);
            var route = new List<PointF> { a, a1 };
            bool ha = da.Y == 0, hb = db.Y == 0;
            if (ha && hb)
            {
                if ((b1.X - a1.X) * da.X >= 0 && (a1.X - b1.X) * db.X >= 0)
                {
                    float mx = (a1.X + b1.X) / 2;
                    route.Add(new PointF(mx, a1.Y));
                    route.Add(new PointF(mx, b1.Y));
                }
                else
                {
                    float my = Math.Abs(a1.Y - b1.Y) < 1 ? a1.Y + 30 : (a1.Y + b1.Y) / 2;
                    route.Add(new PointF(a1.X, my));
                    route.Add(new PointF(b1.X, my));
                }
            }
            else if (!ha && !hb)
            {
                if ((b1.Y - a1.Y) * da.Y >= 0 && (a1.Y - b1.Y) * db.Y >= 0)
                {
                    float my = (a1.Y + b1.Y) / 2;
                    route.Add(new PointF(a1.X, my));
                    route.Add(new PointF(b1.X, my));
                }
                else
                {
                    float mx = Math.Abs(a1.X - b1.X) < 1 ? a1.X + 30 : (a1.X + b1.X) / 2;
                    route.Add(new PointF(mx, a1.Y));
                    route.Add(new PointF(mx, b1.Y));
                }
            }
            else
            {
                route.Add(ha ? new PointF(b1.X, a1.Y) : new PointF(a1.X, b1.Y));
            }
            route.Add(b1);
            route.Add(b);
            foreach (var p in route)
            {
                int n = points.Count;
                if (n > 0 && Near(points[n - 1], p)) continue;
                if (n > 1 && Collinear(points[n - 2], points[n - 1], p)) points[n - 1] = p;
                else points.Add(p);
            }
        }

        private static bool Near(PointF p, PointF q)
        {
            return Math.Abs(p.X - q.X) < 0.01f && Math.Abs(p.Y - q.Y) < 0.01f;
        }

        private static bool Collinear(PointF p, PointF q, PointF r)
        {
            bool sameX = Math.Abs(p.X - q.X) < 0.01f && Math.Abs(q.X - r.X) < 0.01f;
            bool sameY = Math.Abs(p.Y - q.Y) < 0.01f && Math.Abs(q.Y - r.Y) < 0.01f;
            if (!sameX && !sameY) return false;
            // only when q lies between p and r (no doubling back)
            return (q.X - p.X) * (r.X - q.X) >= 0 && (q.Y - p.Y) * (r.Y - q.Y) >= 0;
        }

        /// <summary>The point halfway along the route.</summary>
        internal PointF MidPoint
        {
            get
            {
                if (points.Count == 0) return Position;
                float total = 0;
                for (int i = 1; i < points.Count; i++) total += Dist(points[i - 1], points[i]);
                float half = total / 2;
                for (int i = 1; i < points.Count; i++)
                {
                    float d = Dist(points[i - 1], points[i]);
                    if (half <= d && d > 0)
                    {
                        float f = half / d;
                        return new PointF(points[i - 1].X + (points[i].X - points[i - 1].X) * f, points[i - 1].Y + (points[i].Y - points[i - 1].Y) * f);
                    }
                    half -= d;
                }
                return points[points.Count - 1];
            }
        }

        private static float Dist(PointF a, PointF b)
        {
            return (float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }

        private void PlaceLabel()
        {
            if (midLabel == null || points.Count == 0) return;
            var m = MidPoint;
            if (midLabelCentered) midLabel.Center = m;
            else midLabel.SetSpotLocation(MiddleBottom, new PointF(m.X, m.Y - 2));
        }

        internal override RectangleF? ComputeBounds()
        {
            RectangleF? r = base.ComputeBounds();
            if (points.Count > 0)
            {
                float l = points.Min(p => p.X), t = points.Min(p => p.Y), rt = points.Max(p => p.X), b = points.Max(p => p.Y);
                var route = RectangleF.FromLTRB(l - 2, t - 2, rt + 2, b + 2);
                r = r.HasValue ? RectangleF.Union(r.Value, route) : route;
            }
            return r;
        }

        internal float DistanceTo(PointF p)
        {
            float best = float.MaxValue;
            for (int i = 1; i < points.Count; i++)
            {
                PointF a = points[i - 1], b = points[i];
                float dx = b.X - a.X, dy = b.Y - a.Y, len = dx * dx + dy * dy;
                float t = len > 0 ? Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len)) : 0;
                best = Math.Min(best, Dist(p, new PointF(a.X + t * dx, a.Y + t * dy)));
            }
            return best;
        }

        internal override bool ContainsPoint(PointF p)
        {
            return DistanceTo(p) <= Math.Max(4, pen.Width / 2 + 3);
        }

        internal override bool PicksBackground(PointF p)
        {
            return ContainsPoint(p);
        }

        // ---- painting ----

        internal GraphicsPath MakePath(IList<GoLabeledLink> others)
        {
            var path = new GraphicsPath();
            int n = points.Count;
            if (n < 2) return path;
            bool rounded = style != GoStrokeStyle.Line && style != GoStrokeStyle.LineWithJumpOvers;
            bool jumps = (style == GoStrokeStyle.LineWithJumpOvers || style == GoStrokeStyle.RoundedLineWithJumpOvers) && others != null;
            float radius = style == GoStrokeStyle.RoundedRect ? 10 : 6;
            var r = new float[n];
            for (int i = 1; i < n - 1; i++)
                r[i] = rounded ? Math.Min(radius, Math.Min(Dist(points[i - 1], points[i]), Dist(points[i], points[i + 1])) / 2) : 0;
            PointF cur = points[0];
            for (int i = 0; i < n - 1; i++)
            {
                PointF a = points[i], b = points[i + 1];
                float len = Dist(a, b);
                if (len <= 0) continue;
                float ux = (b.X - a.X) / len, uy = (b.Y - a.Y) / len;
                var start = new PointF(a.X + ux * r[i], a.Y + uy * r[i]);
                var end = new PointF(b.X - ux * r[i + 1], b.Y - uy * r[i + 1]);
                if (i > 0 && r[i] > 0) path.AddBezier(cur, a, a, start);
                cur = start;
                if (jumps && Math.Abs(uy) < 0.001f) cur = AddJumps(path, cur, end, others);
                path.AddLine(cur, end);
                cur = end;
            }
            return path;
        }

        /// <summary>Hops over the vertical segments of other links that cross this horizontal segment.</summary>
        private PointF AddJumps(GraphicsPath path, PointF start, PointF end, IList<GoLabeledLink> others)
        {
            const float hop = 4;
            float y = start.Y, dir = Math.Sign(end.X - start.X);
            var xs = new List<float>();
            foreach (var o in others)
            {
                if (o == this) continue;
                var op = o.points;
                for (int i = 1; i < op.Count; i++)
                {
                    if (Math.Abs(op[i].X - op[i - 1].X) > 0.01f) continue;
                    float x = op[i].X, y1 = Math.Min(op[i].Y, op[i - 1].Y), y2 = Math.Max(op[i].Y, op[i - 1].Y);
                    if (y <= y1 + hop || y >= y2 - hop) continue;
                    if ((x - start.X) * dir <= hop || (end.X - x) * dir <= hop) continue;
                    xs.Add(x);
                }
            }
            var cur = start;
            foreach (var x in dir > 0 ? xs.OrderBy(v => v) : xs.OrderByDescending(v => v))
            {
                var p1 = new PointF(x - dir * hop, y);
                if ((p1.X - cur.X) * dir < 0) continue;
                path.AddLine(cur, p1);
                if (dir > 0) path.AddArc(x - hop, y - hop, hop * 2, hop * 2, 180, 180);
                else path.AddArc(x - hop, y - hop, hop * 2, hop * 2, 0, -180);
                cur = new PointF(x + dir * hop, y);
            }
            return cur;
        }

        public override void Paint(Graphics g, GoView view)
        {
            if (points.Count >= 2)
            {
                using (var path = MakePath(view != null ? view.PaintingLinks : null))
                    g.DrawPath(pen, path);
            }
            PaintChildren(g, view);
        }
    }
}
