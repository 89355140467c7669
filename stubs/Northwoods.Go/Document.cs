// Stand-in for the Northwoods GoDiagram library: the document, its layers, change events (hints 901/902/903) and the undo manager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Northwoods.Go
{
    public delegate void GoChangedEventHandler(object sender, GoChangedEventArgs e);

    public class GoChangedEventArgs : EventArgs
    {
        public GoChangedEventArgs(GoDocument doc, int hint, int subhint, object obj, int oldI, object oldVal, RectangleF oldRect, int newI, object newVal, RectangleF newRect)
        {
            Document = doc;
            Hint = hint;
            SubHint = subhint;
            Object = obj;
            OldInt = oldI;
            OldValue = oldVal;
            OldRect = oldRect;
            NewInt = newI;
            NewValue = newVal;
            NewRect = newRect;
        }

        public GoDocument Document { get; private set; }
        public int Hint { get; private set; }
        public int SubHint { get; private set; }
        public object Object { get; private set; }
        public GoObject GoObject { get { return Object as GoObject; } }
        public int OldInt { get; private set; }
        public object OldValue { get; private set; }
        public RectangleF OldRect { get; private set; }
        public int NewInt { get; private set; }
        public object NewValue { get; private set; }
        public RectangleF NewRect { get; private set; }
    }

    /// <summary>Keeps no history: nothing in this stand-in records edits, so there is nothing to undo.</summary>
    public class GoUndoManager
    {
        public GoUndoManager()
        {
        }

        public virtual void Clear()
        {
        }
    }

    /// <summary>An ordered list of top-level objects of a document.</summary>
    public class GoLayer : IEnumerable<GoObject>
    {
        internal const int InsertedObject = 902, RemovedObject = 903, MovedObject = 904;

        internal readonly List<GoObject> Items = new List<GoObject>();

        internal GoLayer(GoDocument doc)
        {
            Document = doc;
            AllowResize = true;
        }

        public GoDocument Document { get; private set; }

        public bool AllowResize { get; set; }

        public int Count
        {
            get { return Items.Count; }
        }

        public bool Contains(GoObject obj)
        {
            return obj != null && obj.layer == this;
        }

        /// <summary>Adds an object; one that is already in this document only moves here (no insert/remove hints).</summary>
        public void Add(GoObject obj)
        {
            if (obj == null || obj.layer == this) return;
            bool move = obj.Document == Document;
            if (obj.parent != null || obj.layer != null)
            {
                using (move ? GoDocument.Moving(obj) : null)
                    obj.Remove();
            }
            Items.Add(obj);
            obj.layer = this;
            if (move)
            {
                Document.RaiseChanged(MovedObject, 0, obj, 0, null, GoObject.NullRect, 0, this, obj.Bounds);
            }
            else
            {
                Document.ObjectEntered(obj);
                Document.RaiseChanged(InsertedObject, 0, obj, 0, null, GoObject.NullRect, 0, this, obj.Bounds);
            }
        }

        /// <summary>Removes an object, first removing the links of its ports; raises hint 903.</summary>
        public void Remove(GoObject obj)
        {
            if (obj == null || obj.layer != this) return;
            bool moving = GoDocument.IsMoving(obj);
            if (!moving) GoDocument.RemoveLinksOf(obj);
            if (obj.layer != this) return;
            Items.Remove(obj);
            obj.layer = null;
            if (moving) return;
            GoDocument.ObjectLeft(obj);
            Document.RaiseChanged(RemovedObject, 0, obj, 0, this, obj.Bounds, 0, null, GoObject.NullRect);
        }

        /// <summary>Removes every object of the layer, each as by Remove.</summary>
        public void Clear()
        {
            foreach (var obj in Items.ToArray())
                Remove(obj);
        }

        public GoObject[] CopyArray()
        {
            return Items.ToArray();
        }

        /// <summary>Enumerates a snapshot, so objects may leave the layer during the loop.</summary>
        public IEnumerator<GoObject> GetEnumerator()
        {
            return ((IEnumerable<GoObject>)Items.ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class GoLayerCollection : IEnumerable<GoLayer>
    {
        private readonly GoDocument document;
        private readonly List<GoLayer> layers = new List<GoLayer>();

        internal GoLayerCollection(GoDocument doc)
        {
            document = doc;
            Default = new GoLayer(doc);
            layers.Add(Default);
        }

        internal GoLayer Default { get; private set; }

        public int Count
        {
            get { return layers.Count; }
        }

        public GoLayer CreateNewLayerBefore(GoLayer dest)
        {
            var l = new GoLayer(document);
            int i = dest != null ? layers.IndexOf(dest) : 0;
            layers.Insert(i < 0 ? 0 : i, l);
            return l;
        }

        public GoLayer CreateNewLayerAfter(GoLayer dest)
        {
            var l = new GoLayer(document);
            int i = dest != null ? layers.IndexOf(dest) : -1;
            layers.Insert(i < 0 ? layers.Count : i + 1, l);
            return l;
        }

        public IEnumerator<GoLayer> GetEnumerator()
        {
            return ((IEnumerable<GoLayer>)layers.ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Holds layers of objects. Changed is raised with hint 901 (an object changed; SubHint says how, e.g. 1052 = a group
    /// child removed, OldValue = the child), 902 (object inserted), 903 (top-level object removed), 904 (moved between layers).
    /// </summary>
    public class GoDocument : IEnumerable<GoObject>
    {
        internal const int ChangedObject = 901, RepaintHint = 906;

        [ThreadStatic] private static GoObject moving;

        private GoLayer linksLayer;
        private Color paperColor = Color.Empty;

        public GoDocument()
        {
            Layers = new GoLayerCollection(this);
            AllowReshape = true;
        }

        public event GoChangedEventHandler Changed;

        public GoLayerCollection Layers { get; private set; }

        public GoLayer DefaultLayer
        {
            get { return Layers.Default; }
        }

        public GoLayer LinksLayer
        {
            get { return linksLayer ?? DefaultLayer; }
            set { linksLayer = value; }
        }

        /// <summary>
        /// Only stored: changes go only to Changed handlers and never reach this manager, whereas a
        /// GoDiagram document hands each change to its UndoManager so that it can be undone.
        /// </summary>
        public GoUndoManager UndoManager { get; set; }

        public bool AllowReshape { get; set; }

        public Color PaperColor
        {
            get { return paperColor; }
            set { paperColor = value; RaiseChanged(RepaintHint, 0, null, 0, null, GoObject.NullRect, 0, null, GoObject.NullRect); }
        }

        /// <summary>Adds a top-level object: links go to LinksLayer, everything else to DefaultLayer.</summary>
        public virtual void Add(GoObject obj)
        {
            if (obj == null) return;
            (obj is IGoLink ? LinksLayer : DefaultLayer).Add(obj);
        }

        /// <summary>Removes an object of this document, top-level or part of a group.</summary>
        public virtual void Remove(GoObject obj)
        {
            if (obj != null && obj.Document == this) obj.Remove();
        }

        public virtual bool Contains(GoObject obj)
        {
            return obj != null && obj.Document == this;
        }

        public virtual void Clear()
        {
            foreach (var l in Layers) l.Clear();
        }

        /// <summary>Union of the bounds of the visible top-level objects.</summary>
        internal RectangleF ComputeBounds()
        {
            RectangleF? r = null;
            foreach (var l in Layers)
                foreach (var o in l.Items)
                    if (o.Visible) r = r.HasValue ? RectangleF.Union(r.Value, o.Bounds) : o.Bounds;
            return r ?? RectangleF.Empty;
        }

        internal void RaiseChanged(int hint, int subhint, object obj, int oldI, object oldVal, RectangleF oldRect, int newI, object newVal, RectangleF newRect)
        {
            var h = Changed;
            if (h != null) h(this, new GoChangedEventArgs(this, hint, subhint, obj, oldI, oldVal, oldRect, newI, newVal, newRect));
        }

        public IEnumerator<GoObject> GetEnumerator()
        {
            return Layers.SelectMany(l => l.Items).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        // ---- membership bookkeeping shared by layers and groups ----

        private sealed class MoveScope : IDisposable
        {
            private readonly GoObject previous;

            public MoveScope(GoObject obj)
            {
                previous = moving;
                moving = obj;
            }

            public void Dispose()
            {
                moving = previous;
            }
        }

        internal static IDisposable Moving(GoObject obj)
        {
            return new MoveScope(obj);
        }

        internal static bool IsMoving(GoObject obj)
        {
            return obj != null && obj == moving;
        }

        internal static IEnumerable<GoObject> Subtree(GoObject obj)
        {
            yield return obj;
            var g = obj as GoGroup;
            if (g == null) yield break;
            foreach (var c in g.Children.ToArray())
                foreach (var d in Subtree(c))
                    yield return d;
        }

        /// <summary>Removes every link attached to a port inside obj (before obj itself goes).</summary>
        internal static void RemoveLinksOf(GoObject obj)
        {
            foreach (var part in Subtree(obj).ToList())
            {
                var port = part as IGoPort;
                if (port == null) continue;
                foreach (var link in port.Links.ToArray())
                {
                    var lo = link.GoObject;
                    if (lo == null || lo == obj || lo.IsChildOf(obj)) continue;
                    if (lo.parent != null || lo.layer != null) lo.Remove();
                    else Disconnect(link);
                }
            }
        }

        /// <summary>
        /// Links inside a removed object let go of their ports, keeping their port references: ports outside obj get
        /// subhint 1710, ports that leave with obj are detached quietly.
        /// </summary>
        internal static void ObjectLeft(GoObject obj)
        {
            foreach (var part in Subtree(obj).ToList())
            {
                var link = part as IGoLink;
                if (link == null) continue;
                foreach (var port in new[] { link.FromPort, link.ToPort })
                {
                    if (port == null) continue;
                    var po = port.GoObject;
                    if (po != null && (po == obj || po.IsChildOf(obj)) && po is GoPort) ((GoPort)po).DetachLink(link);
                    else port.RemoveLink(link);
                }
            }
        }

        private static void Disconnect(IGoLink link)
        {
            if (link.FromPort != null) link.FromPort.RemoveLink(link);
            if (link.ToPort != null) link.ToPort.RemoveLink(link);
        }

        /// <summary>Links inside an added object (re)attach to their ports and route.</summary>
        internal void ObjectEntered(GoObject obj)
        {
            foreach (var part in Subtree(obj).ToList())
            {
                var link = part as GoLabeledLink;
                if (link == null) continue;
                var fp = link.FromPort as GoPort;
                var tp = link.ToPort as GoPort;
                if (fp != null) fp.AttachLink(link);
                if (tp != null) tp.AttachLink(link);
                link.UpdateRoute();
            }
        }
    }
}
