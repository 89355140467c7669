/*
 * Draws a collapsible group node whose input ports line its left border and output ports its
 * right, built from a CanvasSubGraphDescriptor at construction and kept in MultiPorts in creation
 * order. Adding or removing a port, resizing and child layout lead to LayoutAllPorts, which
 * spreads each side's ports evenly along its edge and guards against re-entry. An EventHelper
 * subscribed to RenameObjectEvent applies renames and sends selection, move, resize and rename
 * events; its mediator is copied to the label and every port, and Dispose clears it. Collapsing
 * swaps in an image whose size becomes the collapsed size and narrows the label with an ellipsis
 * until expansion restores it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects.Descriptors;
using Elvizo.IXNEDEX.Controls.Canvas.Properties;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.Utilities;
using log4net;
using Northwoods.Go;

namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
    public class CanvasSubGraph : GoSubGraph, ICanvasNode, ICanvasObject, IThemeable, IDisposable
    {
        // hints for GoObject.Changed event that are different from GoObject.InvalidateHint
        private const int AddedPortHint = 11765;
        private const int RemovedPortHint = 11766;
        /// <summary>
        /// Hint sent by the CollapsedSize setter, with old and new sizes packed into the rectangle
        /// arguments.
        /// </summary>
        private const int ChangedCollapsedSize = 12789;

        /// <summary>
        /// Re-entry guard: setting port locations can trigger LayoutChildren, which would call
        /// LayoutAllPorts again while it is still running.
        /// </summary>
        [NonSerialized] private bool LayingOutPorts;

        private EventHelper EventHelper;
        /// <summary>
        /// Supplies the port specifications read once by InitializeStructure; the constructors
        /// never leave it null.
        /// </summary>
        private readonly CanvasSubGraphDescriptor Descriptor;

        public IPainter Painter { get; set; }

        public IEventMediator EventMediator
        {
            get { return EventHelper.EventMediator; }
            set
            {
                EventHelper.EventMediator = value;
                UpdateTextEventMediator();
                UpdatePortsEventMediator();
            }
        }

        private DiagramDocument DiagramDocument
        {
            get
            {
                DiagramDocument diagramDocument = null;
                if (Document != null && Document is DiagramDocument)
                {
                    diagramDocument = Document as DiagramDocument;
                }
                return diagramDocument;
            }
        }

        /// <summary>
        /// Hides the base property so setting it raises a Changed notification with
        /// ChangedCollapsedSize, but only when the value really differs.
        /// </summary>
        public new SizeF CollapsedSize
        {
            get { return CollapsedSizeValue; }
            set
            {
                var oldSize = CollapsedSizeValue;
                if (oldSize != value)
                {
                    CollapsedSizeValue = value;
                    Changed(ChangedCollapsedSize, 0, null, MakeRect(oldSize), 0, null, MakeRect(value));
                }
            }
        }
        /// <summary>
        /// The 60 by 30 default already passes the over-10 test in ComputeCollapsedSize, so it is
        /// used until CreateCollapsedObject replaces it with the image size.
        /// </summary>
        private SizeF CollapsedSizeValue = new SizeF(60, 30);

        /// <summary>
        /// -1 means nothing was saved yet; FinishExpand restores the label width only after
        /// PrepareCollapse has stored a real value.
        /// </summary>
        private float SavedLabelWidth = -1;
        private float SavedLabelWrappingWidth = -1; // make sure this is reset in each FinishExpand if this object is reused

        private string Id = string.Empty;

        internal CanvasSubGraph()
        {
            // MultiPorts must exist before Initialize, because InitializeStructure adds ports to
            // it.
            MultiPorts = new ArrayList();
            Descriptor = CanvasSubGraphDescriptor.CreateDescriptor();
            Initialize();
        }

        internal CanvasSubGraph(CanvasSubGraphDescriptor canvasNodeDescriptor)
        {
            MultiPorts = new ArrayList();
            // Null is rejected here; the parameterless constructor builds a default descriptor
            // instead.
            if (canvasNodeDescriptor == null)
                throw new ArgumentNullException("canvasNodeDescriptor");
            Descriptor = canvasNodeDescriptor;
            Initialize();
        }

        // Initialization.

        private void Initialize()
        {
            Id = Guid.NewGuid().ToString();
            TopLeftMargin = new SizeF(10, 10);
            BottomRightMargin = new SizeF(10, 10);
            CollapsedTopLeftMargin = new SizeF(10, 10);
            CollapsedBottomRightMargin = new SizeF(10, 10);
            Corner = new SizeF(10, 10);
            Shadowed = true;

            Text = Resources.ProcessListText;
            Resizable = true;
            PickableBackground = true;
            // Observing the selection object is what makes OnObservedChanged see resizes and fire
            // ObjectResizedEvent.
            SelectionObject.AddObserver(this);
            // Subscriptions must come before the structure: MakePort reads EventMediator through
            // EventHelper, which is still null until this call creates it.
            InitializeEventSubscriptions();
            InitializeStructure();
        }

        protected override GoText CreateLabel()
        {
            // The label is a CanvasText, so label edits raise their own rename events and the
            // label receives the group's mediator through UpdateTextEventMediator.
            return new CanvasText
            {
                Selectable = false,
                Alignment = GoObject.MiddleBottom,
                Wrapping = true,
                Bold = true,
                Editable = true,
                Text = Resources.ProcessListText
            };
        }

        private void InitializeEventSubscriptions()
        {
            var subscriptions = new IEventSubscription[]
            {
                new EventSubscription(typeof(RenameObjectEvent), OnRenameObjectEvent)
            };
            EventHelper = new EventHelper(subscriptions);
        }

        private void OnRenameObjectEvent(IApplicationEvent applicationEvent)
        {
            var renameEvent = applicationEvent as RenameObjectEvent;
            Log.Debug("RenameObjectEvent received");
            // Rename requests aimed at other objects are ignored; only an event naming this
            // subgraph changes its text.
            if (renameEvent != null && renameEvent.CanvasObject == this)
            {
                var oldName = Text;
                Text = renameEvent.NewName;
                // The new text is applied first and rolled back if a handler sets Cancel during
                // FireEvent; NodeRenamedEvent follows only when no handler vetoes.
                var renamed = new ObjectRenamedEvent(DiagramDocument.ID, this, oldName, Text);
                EventHelper.FireEvent(renamed);
                if (renamed.Cancel)
                {
                    Text = oldName;
                    return;
                }
                var nodeRenamed = new NodeRenamedEvent { NewName = Text, OldName = oldName };
                EventHelper.FireEvent(nodeRenamed);
            }
        }

        private void UpdateTextEventMediator()
        {
            // Only a label that accepts a mediator is updated; a label of another type is left
            // alone.
            if (Label is IEventSubscriber)
            {
                (Label as IEventSubscriber).EventMediator = EventHelper.EventMediator;
            }
        }

        private void UpdatePortsEventMediator()
        {
            foreach (var port in MultiPorts)
            {
                ((CanvasSubGraphPort) port).EventMediator = EventMediator;
            }
        }

        // multi-port specific

        public ArrayList MultiPorts { get; private set; }

        private void InitializeStructure()
        {
            var inputCount = 0;
            var outputCount = 0;
            // A null specification array means no ports on that side, so inputCount or outputCount
            // stays 0.
            if (Descriptor.InputPortSpecifications != null)
                inputCount = Descriptor.InputPortSpecifications.Length;
            if (Descriptor.OutputPortSpecifications != null)
                outputCount = Descriptor.OutputPortSpecifications.Length;
            if (Descriptor.InputPortSpecifications != null)
            {
                for (var i = 0; i < inputCount; i++)
                    MakeCanvasPort(GoObject.MiddleLeft, Descriptor.InputPortSpecifications[i]);
            }
            if (Descriptor.OutputPortSpecifications != null)
            {
                for (var i = 0; i < outputCount; i++)
                    MakeCanvasPort(GoObject.MiddleRight, Descriptor.OutputPortSpecifications[i]);
            }
        }

        private void MakeCanvasPort(int spot, CanvasPortDescriptor portDescriptor)
        {
            var port = MakePort(spot);
            // A null descriptor still creates a port, only with default name and flags.
            if (portDescriptor != null)
            {
                port.Name = portDescriptor.Label;
                port.Optional = portDescriptor.Optional;
                port.Failure = portDescriptor.Failure;
            }
            // Optional ports are drawn with a white fill to tell them apart from required ones.
            if (port.Optional)
                port.Brush = Brushes.White;
        }

        private CanvasSubGraphPort MakePort(int spot)
        {
            var p = new CanvasSubGraphPort(spot) { EventMediator = EventMediator };
            MultiPorts.Add(p);
            Add(p);
            // The new port is passed as the new value with AddedPortHint, so Changed listeners can
            // tell which port was added.
            Changed(AddedPortHint, 0, null, GoObject.NullRect, 0, p, GoObject.NullRect);
            // Ports are laid out again after every single add, so earlier ports move to make room
            // for the new one.
            LayoutAllPorts();
            return p;
        }

        // Call LayoutAllPorts after grouping is loaded.
        public virtual void LayoutAllPorts()
        {
            // Returns early when there are no ports or a layout is already in progress.
            if (MultiPorts == null) return;
            if (MultiPorts.Count == 0) return;
            if (LayingOutPorts) return;

            var b = ComputeBorder();
            LayingOutPorts = true;
            // determine the first and the last point on each border segment
            var ptLeft = new PointF(b.X, b.Y);
            var ptTop = new PointF(b.X + b.Width, b.Y);
            var ptRight = new PointF(b.X + b.Width, b.Y + b.Height);
            var ptBottom = new PointF(b.X, b.Y + b.Height);
            LayoutPorts(MiddleLeft, ptLeft, ptBottom);
            // For a strictly horizontal LayoutPorts call, swap the last two arguments above,
            // to maintain layout of ports starting at top left is up
            LayoutPorts(MiddleRight, ptTop, ptRight);
            LayingOutPorts = false;
        }

        private void LayoutPorts(int spot, PointF a, PointF b)
        {
            // Counts the ports on this side so they can be spaced at fractions 1/(n+1) through
            // n/(n+1) of the edge.
            var portCount = Enumerable.Count(Enumerable.Where(Enumerable.Cast<CanvasSubGraphPort>(MultiPorts),
                (CanvasSubGraphPort port) => { return port.Side == spot; }));
            // j is a float so j/(portCount + 1) is real division; with ints it would always be 0.
            float j = 1;
            foreach (CanvasSubGraphPort p in MultiPorts)
            {
                if (p.Side == spot)
                {
                    // Example: three ports on a left edge from y = 0 to y = 120 land at y = 30, 60
                    // and 90, in MultiPorts order.
                    var pt = new PointF(a.X + j/(portCount + 1)*(b.X - a.X),
                        a.Y + j/(portCount + 1)*(b.Y - a.Y));
                    p.SetSpotLocation(spot, pt);
                    j++;
                }
            }
        }

        public override void LayoutChildren(GoObject childchanged)
        {
            // While the graph is being read, layout is skipped; call LayoutAllPorts once loading
            // has finished.
            if (Initializing) return; // don't do anything while reading in graph
            base.LayoutChildren(childchanged);
            // A change coming from one of this subgraph's own ports doesn't trigger another port
            // layout, which keeps port moves from looping back here.
            if ((childchanged == null) || (MultiPorts != null && !MultiPorts.Contains(childchanged)))
                LayoutAllPorts();
        }

        public override void LayoutHandle()
        {
            // A collapsed subgraph doesn't show its handle, so it isn't moved.
            if (!IsExpanded) return; // can't see the handle if if isn't visible!
            var h = Handle;
            if (h != null && h.CanView())
            {
                var rect = ComputeBorder();
                // The handle sits at the border's top-left corner.
                h.Position = rect.Location;
            }
        }

        public override void DoResize(
            GoView view, RectangleF origRect, PointF newPoint, int whichHandle,
            GoInputState evttype, SizeF min, SizeF max)
        {
            base.DoResize(view, origRect, newPoint, whichHandle, evttype, min, max);
            // Ports and handle follow the border the user has just dragged.
            LayoutAllPorts();
            if (IsExpanded) LayoutHandle();
        }

        protected override GoObject CreateCollapsedObject()
        {
            // Without a painter, the fixed iterate.png image is shown when collapsed.
            var image = Painter != null ? Painter.Image : ImageManager.GetImage("iterate.png");
            var x = new GoImage
            {
                Selectable = false,
                Visible = false,
                Printable = false,
                Image = image
            };
            // The image size becomes the collapsed size; if either side is 10 or less,
            // ComputeCollapsedSize falls back to the base calculation.
            CollapsedSize = x.Size;
            return x;
        }

        protected override void PrepareCollapse()
        {
            base.PrepareCollapse();
            var label = Label;
            if (label != null) // side effect of CreateLabel could leave Label null
            {
                // The label is squeezed to the collapsed width on one line with an ellipsis, and
                // auto-resizing is turned off so that width stays fixed.
                label.Wrapping = false;
                label.StringTrimming = StringTrimming.EllipsisCharacter;
                // Width and wrapping width are saved so FinishExpand can put them back.
                SavedLabelWidth = label.Width;
                SavedLabelWrappingWidth = label.WrappingWidth;
                label.Width = CollapsedSize.Width;
                label.AutoResizes = false;
            }
        }

        protected override void FinishExpand(PointF hpos)
        {
            base.FinishExpand(hpos);
            var label = Label;
            if (label != null)
            {
                // Undoes each PrepareCollapse setting and the hiding done in FinishCollapse.
                label.AutoResizes = true;
                label.Wrapping = true;
                label.StringTrimming = StringTrimming.None;
                if (SavedLabelWidth > -1)
                {
                    label.Width = SavedLabelWidth;
                    label.WrappingWidth = SavedLabelWrappingWidth;
                }
                label.Visible = true;
                label.Printable = true;
            }
        }

        protected override void CopyChildren(GoGroup newgroup, GoCopyDictionary env)
        {
            base.CopyChildren(newgroup, env);
            // The copied group must be a CanvasSubGraph; its port list is rebuilt with the copied
            // ports looked up in env, in the same order, so it names its own ports and not the
            // original's.
            var newsubg = (CanvasSubGraph) newgroup;
            newsubg.MultiPorts = new ArrayList();
            foreach (GoObject obj in MultiPorts)
            {
                newsubg.MultiPorts.Add(env[obj]);
            }
        }

        public override bool Remove(GoObject obj)
        {
            // The object leaves the group first; if it is a port it is then dropped from
            // MultiPorts and the remaining ports are laid out again.
            var res = base.Remove(obj);
            if (obj is ICanvasPort)
                RemovePort(obj as ICanvasPort);
            return res;
        }

        public override GoObject Pick(PointF p, bool selectableOnly)
        {
            if (!Bounds.Contains(p)) return null;
            if (!CanView()) return null;
            // A child hit wins; otherwise the subgraph itself is returned only for points in the
            // margin band inside its border.
            var res = base.Pick(p, selectableOnly);
            if (res != null) return res;
            var saveRect = ComputeBorder();
            if (!saveRect.Contains(p)) return null; // can't be a subgraph background
            SizeF s1, s2;
            if (IsExpanded)
            {
                s1 = TopLeftMargin;
                s2 = BottomRightMargin;
            }
            else
            {
                s1 = CollapsedTopLeftMargin;
                s2 = CollapsedBottomRightMargin;
            }
            // Example: border (0, 0, 200, 100) with 10-unit margins leaves inner (10, 10, 180,
            // 80); (5, 50) picks the subgraph, (100, 50) returns null.
            saveRect.X += s1.Width;
            saveRect.Y += s1.Height;
            saveRect.Width -= s1.Width + s2.Width;
            saveRect.Height -= s1.Height + s2.Height;
            if (saveRect.Contains(p)) return null; // pointing at the middle of a group -- not part of its background
            return this;
        }


        protected override bool ComputeInsideMarginsSkip(GoObject child)
        {
            // Ports, and links attached to this subgraph's ports, are left out of the
            // inside-margin calculation; other children follow the base rule.
            var res = SkipSizeCalculation(child);
            if (!res) res = base.ComputeInsideMarginsSkip(child);
            return res;
        }

        // compute the size of the subgraph
        public override SizeF ComputeCollapsedSize(bool visible)
        {
            var settingSize = CollapsedSize;
            // A stored size wider and taller than 10 is used as is; a smaller one falls back to
            // the base calculation.
            if (settingSize.Width > 10 && settingSize.Height > 10)
                return settingSize;
            return base.ComputeCollapsedSize(visible);
        }


        protected override bool ComputeCollapsedSizeSkip(GoObject child)
        {
            // Uses the same exclusions as ComputeInsideMarginsSkip, so ports and self-connected
            // links don't change the collapsed size.
            var skip = SkipSizeCalculation(child);
            if (!skip) skip = base.ComputeCollapsedSizeSkip(child);
            return skip;
        }

        private bool SkipSizeCalculation(GoObject child)
        {
            var skip = false;
            // Any port is skipped, even one that isn't in MultiPorts.
            if (child is IGoPort) return true;
            // ignore links that are connected to other ports of this subgraph
            if (MultiPorts != null)
            {
                var l = child as IGoLink;
                if (l != null)
                {
                    var p = l.FromPort;
                    // A link is skipped if either end is one of this subgraph's MultiPorts; the
                    // from end is checked first.
                    if (p != null && MultiPorts.Contains(((IGoGraphPart) p).GoObject))
                        skip = true;
                    else
                    {
                        p = l.ToPort;
                        if (p != null && MultiPorts.Contains(p.GoObject))
                            skip = true;
                    }
                }
            }
            return skip;
        }

        public override void OnGotSelection(GoSelection sel)
        {
            base.OnGotSelection(sel);
            // ObjectSelectedEvent is sent only while the subgraph is in a DiagramDocument.
            if (DiagramDocument != null)
                FireEvent(new ObjectSelectedEvent(DiagramDocument.ID, this));
            // NodeSelectedEvent takes its text from the selection's first item, which need not be
            // this subgraph; it is sent only if that item is a CanvasSubGraph with non-blank text.
            var selected = sel.First as CanvasSubGraph;
            if (selected != null && !string.IsNullOrWhiteSpace(selected.Text))
                FireEvent(new NodeSelectedEvent(selected.Text, this));
        }

        public override void DoMove
            (GoView view, PointF origLoc, PointF newLoc)
        {
            base.DoMove(view, origLoc, newLoc);
            // The event carries the locations before and after the drag.
            if (DiagramDocument != null)
                FireEvent(new ObjectMovedEvent(DiagramDocument.ID, this, origLoc, newLoc));
        }

        protected override void OnObservedChanged(
            GoObject observed, int subhint,
            int oldI, object oldVal, RectangleF oldRect,
            int newI, object newVal, RectangleF newRect)
        {
            base.OnObservedChanged(observed, subhint, oldI, oldVal, oldRect, newI, newVal, newRect);
            if (observed == SelectionObject)
            {
                // Differences of 1 unit or less are ignored: a width change from 100 to 100.5 is
                // not reported, one from 100 to 102 is.
                if (Math.Abs(oldRect.Width - newRect.Width) > 1 ||
                    Math.Abs(oldRect.Height - newRect.Height) > 1)
                {
                    if (DiagramDocument != null)
                        FireEvent(new ObjectResizedEvent(DiagramDocument.ID, this, oldRect.Size, newRect.Size));
                }
            }
        }

        private void FireEvent(IApplicationEvent applicationEvent)
        {
            // After Dispose, EventHelper is null and events are only logged as warnings.
            if (EventHelper != null)
            {
                EventHelper.FireEvent(applicationEvent);
                return;
            }
            Log.Warn("No event mediator set");
        }

        public ICanvasLink CreateLink(ICanvasPort fromPort, ICanvasPort toPort)
        {
            // The link takes the current mediator and is added as a child of this subgraph.
            var link = new CanvasLink(fromPort, toPort) { EventMediator = EventMediator };
            Add(link);
            return link;
        }

        public void AddNode(ICanvasNode node)
        {
            // The document's change handler is unhooked while the node moves from the document's
            // top level into this group and hooked again afterwards; the subgraph must be in a
            // DiagramDocument.
            DiagramDocument.RemoveChangedEventHandler();
            var dn = node as CanvasNode;
            if (DiagramDocument.Contains(dn))
            {
                DiagramDocument.Remove(dn);
            }
            if (!Contains(dn))
                Add(dn);
            DiagramDocument.AddChangedEventHandler();
        }

        public string ID
        {
            get { return Id; }
        }

        #region ICanvasNode Members

        public ICanvasPort[] InputCanvasPorts
        {
            get { return GetCanvasPorts(MiddleLeft); }
        }

        public ICanvasPort[] OutputCanvasPorts
        {
            get { return GetCanvasPorts(MiddleRight); }
        }

        public void RemoveInputPort(ICanvasPort port)
        {
            RemovePort(port);
        }

        public void RemoveOutputPort(ICanvasPort port)
        {
            RemovePort(port);
        }

        public void RemoveUnconnectedPorts()
        {
        }

        private ICanvasPort[] GetCanvasPorts(int side)
        {
            // Returns null, not an empty array, when a side has no ports.
            ICanvasPort[] ports = null;
            var portList = new List<ICanvasPort>();
            if (MultiPorts != null)
            {
                portList.AddRange(Enumerable.Where(Enumerable.Cast<CanvasSubGraphPort>(MultiPorts),
                    (CanvasSubGraphPort port) => { return port.Side == side; }));
            }
            if (portList.Count > 0) ports = portList.ToArray();
            return ports;
        }

        private void RemovePort(ICanvasPort port)
        {
            // Ports not in MultiPorts are ignored; a removed port is passed as the old value with
            // RemovedPortHint, and the rest are laid out again.
            if (MultiPorts != null && MultiPorts.Contains(port))
            {
                MultiPorts.Remove(port);
                Changed(RemovedPortHint, 0, port, GoObject.NullRect, 0, null, GoObject.NullRect);
                LayoutAllPorts();
            }
        }

        #endregion

        public void ApplyTheme()
        {
            var theme = Theme.GetTheme();
            // Shadows stay on unless the theme's Diagram ShadowStyle reads "None".
            Shadowed = theme.ControlProperty("Diagram", "ShadowStyle").ToString() != "None";
        }

        public void Dispose()
        {
            // The mediator is cleared and passed to the label and ports before EventHelper is set
            // to null, because both update methods read it through EventHelper; once that is done,
            // the EventMediator getter can no longer be used.
            EventHelper.Dispose();
            EventHelper.EventMediator = null;
            UpdateTextEventMediator();
            UpdatePortsEventMediator();
            EventHelper = null;
        }

        protected override void CollapseChild(GoObject child, RectangleF sgrect)
        {
            // Ports are not collapsed, so they keep their own layout.
            if (child is IGoPort) return;
            base.CollapseChild(child, sgrect);
        }

        protected override void FinishCollapse(RectangleF sgrect)
        {
            base.FinishCollapse(sgrect);
            // The label is hidden and left out of printing while collapsed; FinishExpand turns
            // both back on.
            Label.Visible = false;
            Label.Printable = false;
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(CanvasSubGraph));

        #region ICanvasObject

        SizeF ICanvasObject.Size
        {
            get { return Size; }
        }

        #endregion
    }
}
