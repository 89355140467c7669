// Stand-in for the Northwoods GoDiagram library: the object model (GoObject, GoGroup), spots, observers, change notification and shared types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Northwoods.Go
{
    /// <summary>
    /// Holds the shared types of the diagram object model: drawable objects with bounds, behaviour
    /// flags, a parent group or layer, and optional observers. Every bounds or visibility change
    /// calls Changed, which tells the observers first and then the owning document, and then tells
    /// the parent group through ChildChanged. When a group's bounds are set, it either moves its
    /// children or rescales them. It then lays them out and resets its own bounds to the union of
    /// its visible children. A suspend counter and a layingOut flag keep the children's own change
    /// reports from starting that cycle again while it is running. Copying goes through
    /// GoCopyDictionary, which records each original against its copy so that a child reached twice
    /// is copied only once.
    /// </summary>
    public enum GoInputState { Start, Continue, Finish, Cancel }

    public interface IGoCollection : IEnumerable<GoObject>
    {
        int Count { get; }
    }

    public interface IGoGraphPart
    {
        GoObject GoObject { get; }
    }

    public interface IGoNode : IGoGraphPart
    {
    }

    public interface IGoPort : IGoGraphPart
    {
        IGoNode Node { get; }
        IEnumerable<IGoLink> Links { get; }
        int LinksCount { get; }
        bool CanLinkFrom();
        bool CanLinkTo();
        void AddSourceLink(IGoLink link);
        void AddDestinationLink(IGoLink link);
        void RemoveLink(IGoLink link);
        void OnLinkChanged(IGoLink link, int subhint, int oldI, object oldVal, RectangleF oldRect, int newI, object newVal, RectangleF newRect);
    }

    public interface IGoLink : IGoGraphPart
    {
        IGoPort FromPort { get; set; }
        IGoPort ToPort { get; set; }
        void OnPortChanged(IGoPort port, int subhint, int oldI, object oldVal, RectangleF oldRect, int newI, object newVal, RectangleF newRect);
    }

    /// <summary>Maps originals to their copies while a group is copied.</summary>
    public class GoCopyDictionary
    {
        private readonly Dictionary<object, object> map = new Dictionary<object, object>();

        public object this[object key]
        {
            get { object v; return key != null && map.TryGetValue(key, out v) ? v : null; }
            set { if (key != null) map[key] = value; }
        }

        internal GoObject Copy(GoObject obj)
        {
            if (obj == null) return null;
            var done = this[obj] as GoObject;
            return done ?? obj.CopyObject(this);
        }
    }

    /// <summary>Base of everything drawn in a document: bounds, flags, parent, observers and change notification.</summary>
    public abstract class GoObject
    {
        public const int NoSpot = 0, Middle = 1, TopLeft = 2, MiddleTop = 3, TopRight = 4, MiddleRight = 5,
            BottomRight = 6, MiddleBottom = 7, BottomLeft = 8, MiddleLeft = 9;

        public static readonly RectangleF NullRect = new RectangleF();

        internal const int ChangedBounds = 1001, ChangedVisible = 1003, ChangedAppearance = 1005;

        private RectangleF bounds;
        internal GoGroup parent;
        internal GoLayer layer;
        private List<GoObject> observers;
        private bool selectable = true, deletable = true, resizable = true, reshapable = true, movable = true,
            copyable = true, editable, visible = true, printable = true, shadowed, autoRescales = true;

        public static RectangleF MakeRect(SizeF s)
        {
            return new RectangleF(0, 0, s.Width, s.Height);
        }

        // ---- geometry ----

        public virtual RectangleF Bounds
        {
            get { return bounds; }
            set { SetBoundsInternal(value); }
        }

        internal void SetBoundsInternal(RectangleF r)
        {
            if (r == bounds) return;
            var old = bounds;
            bounds = r;
            OnBoundsChangedInternal(old);
            Changed(ChangedBounds, 0, null, old, 0, null, r);
            if (parent != null) parent.ChildChanged(this);
        }

        internal virtual void OnBoundsChangedInternal(RectangleF old)
        {
        }

        public PointF Position
        {
            get { return Bounds.Location; }
            set { var b = Bounds; Bounds = new RectangleF(value, b.Size); }
        }

        public virtual PointF Location
        {
            get { return Position; }
            set { Position = value; }
        }

        public SizeF Size
        {
            get { return Bounds.Size; }
            set { var b = Bounds; Bounds = new RectangleF(b.Location, value); }
        }

        public float Width
        {
            get { return Bounds.Width; }
            set { Size = new SizeF(value, Bounds.Height); }
        }

        public float Height
        {
            get { return Bounds.Height; }
            set { Size = new SizeF(Bounds.Width, value); }
        }

        public float Left
        {
            get { return Bounds.X; }
            set { Position = new PointF(value, Bounds.Y); }
        }

        public float Top
        {
            get { return Bounds.Y; }
            set { Position = new PointF(Bounds.X, value); }
        }

        public float Right
        {
            get { return Bounds.Right; }
            set { Position = new PointF(value - Bounds.Width, Bounds.Y); }
        }

        public float Bottom
        {
            get { return Bounds.Bottom; }
            set { Position = new PointF(Bounds.X, value - Bounds.Height); }
        }

        public PointF Center
        {
            get { return GetSpotLocation(Middle); }
            set { SetSpotLocation(Middle, value); }
        }

        public PointF GetSpotLocation(int spot)
        {
            return SpotPoint(Bounds, spot);
        }

        public void SetSpotLocation(int spot, PointF p)
        {
            var b = Bounds;
            var cur = SpotPoint(b, spot);
            Position = new PointF(b.X + p.X - cur.X, b.Y + p.Y - cur.Y);
        }

        internal static PointF SpotPoint(RectangleF r, int spot)
        {
            float l = r.X, t = r.Y, cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2, rt = r.Right, b = r.Bottom;
            switch (spot)
            {
                case TopLeft: return new PointF(l, t);
                case MiddleTop: return new PointF(cx, t);
                case TopRight: return new PointF(rt, t);
                case MiddleRight: return new PointF(rt, cy);
                case BottomRight: return new PointF(rt, b);
                case MiddleBottom: return new PointF(cx, b);
                case BottomLeft: return new PointF(l, b);
                case MiddleLeft: return new PointF(l, cy);
                default: return new PointF(cx, cy);
            }
        }

        // ---- tree ----

        public GoGroup Parent
        {
            get { return parent; }
        }

        public GoObject TopLevelObject
        {
            get { var o = this; while (o.parent != null) o = o.parent; return o; }
        }

        /// <summary>The nearest node or link that holds this object (or is it); else the top-level object.</summary>
        public GoObject ParentNode
        {
            get
            {
                for (var o = this; o != null; o = o.parent)
                    if (o is IGoNode || o is IGoLink) return o;
                return TopLevelObject;
            }
        }

        public GoLayer Layer
        {
            get { return TopLevelObject.layer; }
        }

        public GoDocument Document
        {
            get { var l = Layer; return l != null ? l.Document : null; }
        }

        public bool IsChildOf(GoObject obj)
        {
            if (obj == null) return false;
            for (var p = parent; p != null; p = p.parent)
                if (p == obj) return true;
            return false;
        }

        public virtual GoObject SelectionObject
        {
            get { return this; }
        }

        /// <summary>Removes this object from its group or layer.</summary>
        public void Remove()
        {
            if (parent != null) parent.Remove(this);
            else if (layer != null) layer.Remove(this);
        }

        // ---- flags ----

        public bool Selectable { get { return selectable; } set { selectable = value; } }
        public bool Deletable { get { return deletable; } set { deletable = value; } }
        public bool Resizable { get { return resizable; } set { resizable = value; Repaint(); } }
        public bool Reshapable { get { return reshapable; } set { reshapable = value; } }
        public bool Movable { get { return movable; } set { movable = value; } }
        public bool Copyable { get { return copyable; } set { copyable = value; } }
        public bool Editable { get { return editable; } set { editable = value; } }
        public bool Printable { get { return printable; } set { printable = value; } }
        public bool AutoRescales { get { return autoRescales; } set { autoRescales = value; } }
        public bool Shadowed { get { return shadowed; } set { if (shadowed != value) { shadowed = value; Repaint(); } } }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value) return;
                visible = value;
                Changed(ChangedVisible, value ? 0 : 1, null, NullRect, value ? 1 : 0, null, NullRect);
                OnVisibleChangedInternal();
                if (parent != null) parent.ChildChanged(this);
            }
        }

        internal virtual void OnVisibleChangedInternal()
        {
        }

        public bool CanView()
        {
            return visible && (parent == null || parent.CanView());
        }

        internal bool CanSelect() { return selectable && CanView(); }
        internal bool CanMove() { return movable; }
        internal bool CanDelete() { return deletable; }
        internal bool CanEdit() { return editable && CanView(); }

        internal bool CanResize()
        {
            var l = Layer;
            return resizable && (l == null || l.AllowResize);
        }

        /// <summary>Shapes and images draw a shadow when they or their direct group are shadowed.</summary>
        internal bool DrawsShadow
        {
            get { return shadowed || (parent != null && parent.shadowed); }
        }

        // ---- observers and change notification ----

        public void AddObserver(GoObject obj)
        {
            if (obj == null) return;
            if (observers == null) observers = new List<GoObject>();
            if (!observers.Contains(obj)) observers.Add(obj);
        }

        public void RemoveObserver(GoObject obj)
        {
            if (observers != null) observers.Remove(obj);
        }

        /// <summary>Tells the observers, then the document (hint 901 with this subhint), of a change.</summary>
        public virtual void Changed(int subhint, int oldI, object oldVal, RectangleF oldRect, int newI, object newVal, RectangleF newRect)
        {
            if (observers != null)
            {
                foreach (var o in observers.ToArray())
                    o.OnObservedChanged(this, subhint, oldI, oldVal, oldRect, newI, newVal, newRect);
            }
            var doc = Document;
            if (doc != null)
                doc.RaiseChanged(GoDocument.ChangedObject, subhint, this, oldI, oldVal, oldRect, newI, newVal, newRect);
        }

        protected virtual void OnObservedChanged(GoObject observed, int subhint, int oldI, object oldVal, RectangleF oldRect, int newI, object newVal, RectangleF newRect)
        {
        }

        internal void Repaint()
        {
            var doc = Document;
            if (doc != null) doc.RaiseChanged(GoDocument.RepaintHint, 0, this, 0, null, NullRect, 0, null, NullRect);
        }

        // ---- user interaction ----

        public virtual void OnGotSelection(GoSelection sel)
        {
        }

        public virtual void OnLostSelection(GoSelection sel)
        {
        }

        /// <summary>Moves the object by the distance from origLoc to newLoc.</summary>
        public virtual void DoMove(GoView view, PointF origLoc, PointF newLoc)
        {
            var p = Position;
            Position = new PointF(p.X + newLoc.X - origLoc.X, p.Y + newLoc.Y - origLoc.Y);
        }

        public virtual void DoResize(GoView view, RectangleF origRect, PointF newPoint, int whichHandle, GoInputState evttype, SizeF min, SizeF max)
        {
            SelectionObject.Bounds = ComputeResize(origRect, newPoint, whichHandle, min, max);
        }

        internal static RectangleF ComputeResize(RectangleF r, PointF p, int handle, SizeF min, SizeF max)
        {
            float l = r.Left, t = r.Top, rt = r.Right, b = r.Bottom;
            bool left = handle == TopLeft || handle == MiddleLeft || handle == BottomLeft;
            bool right = handle == TopRight || handle == MiddleRight || handle == BottomRight;
            bool top = handle == TopLeft || handle == MiddleTop || handle == TopRight;
            bool bottom = handle == BottomLeft || handle == MiddleBottom || handle == BottomRight;
            if (left) l = Math.Max(rt - max.Width, Math.Min(p.X, rt - min.Width));
            if (right) rt = Math.Min(l + max.Width, Math.Max(p.X, l + min.Width));
            if (top) t = Math.Max(b - max.Height, Math.Min(p.Y, b - min.Height));
            if (bottom) b = Math.Min(t + max.Height, Math.Max(p.Y, t + min.Height));
            return new RectangleF(l, t, rt - l, b - t);
        }

        internal virtual bool ContainsPoint(PointF p)
        {
            var b = Bounds;
            return p.X >= b.X && p.X <= b.Right && p.Y >= b.Y && p.Y <= b.Bottom;
        }

        /// <summary>The object at p, or null; with selectableOnly, only a selectable one.</summary>
        public virtual GoObject Pick(PointF p, bool selectableOnly)
        {
            if (!CanView() || !ContainsPoint(p)) return null;
            if (selectableOnly && !CanSelect()) return null;
            return this;
        }

        /// <summary>Single-click hook for the selecting tool; true when the click was consumed.</summary>
        internal virtual bool OnSingleClick(GoInputEventArgs evt, GoView view)
        {
            return false;
        }

        public virtual string GetToolTip(GoView view)
        {
            return null;
        }

        public virtual void Paint(Graphics g, GoView view)
        {
        }

        internal virtual GoObject CopyObject(GoCopyDictionary env)
        {
            var c = (GoObject)MemberwiseClone();
            c.parent = null;
            c.layer = null;
            c.observers = null;
            env[this] = c;
            return c;
        }
    }

    /// <summary>An object made of child objects; its bounds are the union of the visible children.</summary>
    public class GoGroup : GoObject, IEnumerable<GoObject>
    {
        internal const int InsertedChild = 1051, RemovedChild = 1052, MovedOutChild = 1053;

        private List<GoObject> children = new List<GoObject>();
        private int suspend;
        private bool layingOut;

        public bool Initializing { get; set; }

        public int Count
        {
            get { return children.Count; }
        }

        internal List<GoObject> Children
        {
            get { return children; }
        }

        public bool Contains(GoObject obj)
        {
            return obj != null && obj.parent == this;
        }

        public virtual void Add(GoObject obj)
        {
            InsertAt(children.Count, obj);
        }

        public virtual void InsertBefore(GoObject before, GoObject obj)
        {
            int i = before != null ? children.IndexOf(before) : 0;
            InsertAt(i < 0 ? 0 : i, obj);
        }

        private void InsertAt(int index, GoObject obj)
        {
            if (obj == null || obj.parent == this) return;
            if (obj == this || IsChildOf(obj)) throw new ArgumentException("Cannot add a group to itself or to one of its parts.");
            var doc = Document;
            if (obj.parent != null || obj.layer != null)
            {
                bool move = doc != null && obj.Document == doc;
                using (move ? GoDocument.Moving(obj) : null)
                    obj.Remove();
            }
            if (index > children.Count) index = children.Count;
            children.Insert(index, obj);
            obj.parent = this;
            if (doc != null) doc.ObjectEntered(obj);
            Changed(InsertedChild, 0, null, NullRect, 0, obj, obj.Bounds);
            ChildChanged(obj);
        }

        /// <summary>Removes a child; its ports' links go with it unless the child only moves elsewhere in the document.</summary>
        public virtual bool Remove(GoObject obj)
        {
            if (obj == null || obj.parent != this) return false;
            bool moving = GoDocument.IsMoving(obj);
            if (!moving) GoDocument.RemoveLinksOf(obj);
            if (obj.parent != this) return false;
            children.Remove(obj);
            obj.parent = null;
            if (!moving) GoDocument.ObjectLeft(obj);
            Changed(moving ? MovedOutChild : RemovedChild, 0, obj, obj.Bounds, 0, null, NullRect);
            ChildChanged(null);
            return true;
        }

        public override RectangleF Bounds
        {
            get { return base.Bounds; }
            set
            {
                var old = base.Bounds;
                if (old == value) return;
                if (children.Count == 0) { SetBoundsInternal(value); return; }
                bool sameSize = old.Width == value.Width && old.Height == value.Height;
                suspend++;
                try
                {
                    if (sameSize) MoveChildren(value.X - old.X, value.Y - old.Y);
                    else RescaleChildren(old, value);
                }
                finally
                {
                    suspend--;
                }
                if (!sameSize && !Initializing) RunLayout(null);
                var r = ComputeBounds();
                SetBoundsInternal(r.HasValue ? r.Value : value);
            }
        }

        internal virtual void MoveChildren(float dx, float dy)
        {
            foreach (var c in children.ToArray())
            {
                var b = c.Bounds;
                c.Position = new PointF(b.X + dx, b.Y + dy);
            }
        }

        internal virtual void RescaleChildren(RectangleF old, RectangleF now)
        {
            float sx = old.Width > 0 ? now.Width / old.Width : 1, sy = old.Height > 0 ? now.Height / old.Height : 1;
            foreach (var c in children.ToArray())
            {
                var b = c.Bounds;
                c.Bounds = new RectangleF(now.X + (b.X - old.X) * sx, now.Y + (b.Y - old.Y) * sy,
                    c.AutoRescales ? b.Width * sx : b.Width, c.AutoRescales ? b.Height * sy : b.Height);
            }
        }

        /// <summary>Union of the children that count for the bounds; null when there are none.</summary>
        internal virtual RectangleF? ComputeBounds()
        {
            RectangleF? r = null;
            foreach (var c in children)
            {
                if (!c.Visible) continue;
                var b = c.Bounds;
                r = r.HasValue ? RectangleF.Union(r.Value, b) : b;
            }
            return r;
        }

        internal void UpdateBounds()
        {
            var r = ComputeBounds();
            if (r.HasValue) SetBoundsInternal(r.Value);
        }

        /// <summary>A child was added, removed, moved, resized or shown/hidden: lay out again and recompute the bounds.</summary>
        internal void ChildChanged(GoObject child)
        {
            if (suspend > 0 || layingOut) return;
            if (Initializing) { UpdateBounds(); return; }
            RunLayout(child);
        }

        internal void RunLayout(GoObject child)
        {
            if (layingOut) return;
            layingOut = true;
            try
            {
                LayoutChildren(child);
            }
            finally
            {
                layingOut = false;
            }
            UpdateBounds();
        }

        public virtual void LayoutChildren(GoObject childchanged)
        {
        }

        public override GoObject Pick(PointF p, bool selectableOnly)
        {
            if (!CanView() || !Bounds.Contains(p)) return null;
            for (int i = children.Count - 1; i >= 0; i--)
            {
                var hit = children[i].Pick(p, false);
                if (hit == null) continue;
                if (!selectableOnly) return hit;
                for (var o = hit; o != null && o != this; o = o.parent)
                    if (o.CanSelect()) return o;
                return CanSelect() ? this : null;
            }
            if (PicksBackground(p)) return !selectableOnly || CanSelect() ? this : null;
            return null;
        }

        internal virtual bool PicksBackground(PointF p)
        {
            return false;
        }

        public override void Paint(Graphics g, GoView view)
        {
            PaintChildren(g, view);
        }

        internal void PaintChildren(Graphics g, GoView view)
        {
            var clip = g.ClipBounds;
            foreach (var c in children)
            {
                if (!c.Visible) continue;
                var b = c.Bounds;
                b.Inflate(12, 12);
                if (b.IntersectsWith(clip) || c is IGoLink) c.Paint(g, view);
            }
        }

        protected virtual void CopyChildren(GoGroup newgroup, GoCopyDictionary env)
        {
            foreach (var c in children)
            {
                var copy = env.Copy(c);
                newgroup.children.Add(copy);
                copy.parent = newgroup;
            }
        }

        internal override GoObject CopyObject(GoCopyDictionary env)
        {
            var g = (GoGroup)base.CopyObject(env);
            g.children = new List<GoObject>();
            CopyChildren(g, env);
            return g;
        }

        public IEnumerator<GoObject> GetEnumerator()
        {
            return ((IEnumerable<GoObject>)children.ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
