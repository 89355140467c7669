/*
 * A triangular port for sub-graph nodes on a Northwoods Go canvas that turns Go's selection, move,
 * resize and link-removal callbacks into application events. The constructor gives it a fresh ID,
 * then Initialize draws a 10x10 triangle, sets its link spots from the side, and observes its
 * selection object so that size changes reach OnObservedChanged. Each callback runs the base
 * handling first, then fires an event carrying the ID of the DiagramDocument that holds the port's
 * node; nothing is fired while the node isn't in one. FireEvent hands events to EventMediator,
 * which the host sets after construction; while it is null, events are dropped and a warning is
 * logged.
 */
using System;
using System.Drawing;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using log4net;
using Northwoods.Go;

namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
    /// <summary>
    /// Triangle-shaped port; Side is MiddleLeft for input or MiddleRight for output and decides
    /// which link directions it takes.
    /// </summary>
    public class CanvasSubGraphPort : GoPort, ICanvasPort, ICanvasObject
    {
        private const int RemovedLinkHint = 1710;

        public string ID { get; protected set; }

        /// <summary>
        /// Null until the host sets it; until then FireEvent logs a warning and drops every event.
        /// </summary>
        public IEventMediator EventMediator { get; set; }

        public bool Optional { get; set; }

        public bool Failure { get; set; }

        /// <summary>
        /// Starts at Middle, but Initialize replaces it with the spot passed to the constructor, so
        /// IsInputPort and IsOutputPort reflect that spot.
        /// </summary>
        public int Side { get; private set; } = Middle;

        public string Name { get; set; }

        public DiagramDocument DiagramDocument
        {
            get
            {
                DiagramDocument diagramDocument = null;
                if (Node != null && Node.GoObject.Document != null && Node.GoObject.Document is DiagramDocument)
                {
                    diagramDocument = Node.GoObject.Document as DiagramDocument;
                }
                return diagramDocument;
            }
        }

        public CanvasSubGraphPort(int spot)
        {
            // Each instance gets a new GUID string; the protected setter lets derived ports
            // replace it.
            ID = Guid.NewGuid().ToString();
            EventMediator = null;
            // Defaults to true; the group's descriptor may overwrite it.
            Failure = true;
            Initialize(spot);
        }

        #region overridden methods

        private void Initialize(int spot)
        {
            Side = spot;
            // Matches the triangle's points in InitPortObject, which span 0 to 10 on both axes.
            Size = new SizeF(10, 10);
            Style = GoPortStyle.Object;
            // Keeps the 10x10 size fixed regardless of the view scale.
            AutoRescales = false;
            InitPortObject();
            InitSpot(spot);
            // Without this registration, OnObservedChanged gets no calls for the selection object,
            // and ObjectResizedEvent is not fired from there.
            SelectionObject.AddObserver(this);
        }

        private void InitPortObject()
        {
            // Points (0,0), (0,10) and (10,5) give a vertical left edge and a tip at the middle of
            // the right edge, so the triangle points right on input and output ports alike.
            var port = new GoTriangle
            {
                Brush = Brushes.LightGray,
                A = new PointF(0, 0),
                B = new PointF(0, 10),
                C = new PointF(10, 5)
            };
            PortObject = port;
        }

        /// <summary>
        /// Input ports only accept links on their left side, output ports only start links on their
        /// right; other spots get neither.
        /// </summary>
        private void InitSpot(int spot)
        {
            switch (spot)
            {
                case MiddleRight:
                    FromSpot = MiddleRight;
                    ToSpot = NoSpot;
                    break;
                case MiddleLeft:
                    FromSpot = NoSpot;
                    ToSpot = MiddleLeft;
                    break;
            }
        }

        public override void OnGotSelection(GoSelection sel)
        {
            base.OnGotSelection(sel);
            if (DiagramDocument != null)
                FireEvent(new ObjectSelectedEvent(DiagramDocument.ID, this));
        }

        public override void DoMove
            (GoView view, PointF origLoc, PointF newLoc)
        {
            // Listeners get both points, for example a move from (10,10) to (40,10) reports each
            // of them.
            base.DoMove(view, origLoc, newLoc);
            if (DiagramDocument != null)
                FireEvent(new ObjectMovedEvent(DiagramDocument.ID, this, origLoc, newLoc));
        }

        protected override void OnObservedChanged(
            GoObject observed, int subhint,
            int oldI, object oldVal, RectangleF oldRect,
            int newI, object newVal, RectangleF newRect)
        {
            base.OnObservedChanged(observed, subhint, oldI, oldVal, oldRect, newI, newVal, newRect);
            // Moving a 10x10 port to another place fires nothing here, since only the sizes are
            // compared; going from 10x10 to 12x10 fires ObjectResizedEvent with both sizes.
            if (observed == SelectionObject)
            {
                // Unlike the group, any change in width or height is reported here.
                if (oldRect.Width != newRect.Width ||
                    oldRect.Height != newRect.Height)
                {
                    if (DiagramDocument != null)
                        FireEvent(new ObjectResizedEvent(DiagramDocument.ID, this, oldRect.Size, newRect.Size));
                }
            }
        }

        public override bool CanLinkFrom()
        {
            // Linking is allowed only while the port holds exactly one link.
            return base.CanLinkFrom() && LinksCount == 1;
        }

        public override bool CanLinkTo()
        {
            return base.CanLinkTo() && LinksCount == 1;
        }

        public override void OnLinkChanged(IGoLink l, int subhint,
            int oldI, object oldVal, RectangleF oldRect,
            int newI, object newVal, RectangleF newRect)
        {
            base.OnLinkChanged(l, subhint, oldI, oldVal, oldRect, newI, newVal, newRect);
            // Reports link removal only for application links while the port is in a diagram document.
            if (subhint == RemovedLinkHint && l is ICanvasLink && DiagramDocument != null)
                FireEvent(new LinkRemovedEvent(DiagramDocument.ID, l as ICanvasLink, this));
        }

        #endregion

        #region ICanvasPort Interface

        public ICanvasNode CanvasNode
        {
            // Null when the port has no node or its node isn't an ICanvasNode.
            get { return Node as ICanvasNode; }
        }

        public ICanvasLink[] CanvasLinks
        {
            // A new array is built on each read, so changing it leaves the port's links alone.
            get { return GetAllLinks(); }
        }

        public bool IsInputPort
        {
            // A port made with a spot other than MiddleLeft or MiddleRight is neither an input nor
            // an output port.
            get { return Side == MiddleLeft; }
        }

        public bool IsOutputPort
        {
            get { return Side == MiddleRight; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Links that are not ICanvasLink leave a null entry, so the array length always equals
        /// LinksCount.
        /// </summary>
        private ICanvasLink[] GetAllLinks()
        {
            var allLinks = new ICanvasLink[LinksCount];
            var i = 0;
            foreach (IGoLink link in Links)
            {
                // With three links, one of them a plain Go link, one entry of the array is null.
                allLinks[i++] = link as ICanvasLink;
            }
            return allLinks;
        }

        private void FireEvent(IApplicationEvent applicationEvent)
        {
            if (EventMediator != null)
            {
                EventMediator.FireEvent(applicationEvent);
                return;
            }
            // Reached only when no mediator is set; a port outside a diagram document never calls
            // FireEvent, because each caller checks DiagramDocument first.
            log.Warn("No event mediator set");
        }

        #endregion

        private static readonly ILog log = LogManager.GetLogger(typeof(CanvasSubGraphPort));

        #region ICanvasObject implementation

        /// <summary>
        /// The explicit implementation hands ICanvasObject the Go object's size, 10x10 as set in
        /// Initialize unless it is changed later.
        /// </summary>
        SizeF ICanvasObject.Size
        {
            get { return Size; }
        }

        #endregion
    }
}
