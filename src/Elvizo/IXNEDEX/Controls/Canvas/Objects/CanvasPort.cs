/*
 * Port placed on canvas nodes. It carries a GUID and the Optional, Failure and Report flags set
 * from port specifications, and it reports selection, moves, size changes and link disconnection
 * as application events. Events are sent only when the owning node is in a DiagramDocument, and
 * are dropped with a logged warning when no mediator is set. A port may have at most one link,
 * except that a report port may start several.
 */
#region Using Directives

using System;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using log4net;

#endregion

namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
    /// <summary>
    /// The type of port that is created on a <see cref="CanvasNode"/>
    /// </summary>
    public class CanvasPort : Northwoods.Go.GoGeneralNodePort, ICanvasPort, ICanvasObject
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof (CanvasPort));
        /// <summary>
        /// The subhint that OnLinkChanged compares against to recognise a link detaching from this
        /// port.
        /// </summary>
        private const int LinkDisconnectedHint = 1710;
        protected string Id;

        /// <summary>
        /// Sets the event mediator which allows all objects using the same instance to communicate.
        /// </summary>
        /// <value></value>
        public IEventMediator EventMediator { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CanvasPort"/> is optional.
        /// </summary>
        /// <value>
        ///     <c>true</c> if optional; otherwise, <c>false</c>.
        /// </value>
        public bool Optional { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this is a failure port.
        /// </summary>
        /// <value><c>true</c> if failure; otherwise, <c>false</c>.</value>
        public bool Failure { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this is a report port.
        /// </summary>
        /// <value><c>true</c> if report; otherwise, <c>false</c>.</value>
        public bool Report { get; set; }

        /// <summary>
        /// Parameterless constructor for testing visibility.
        /// </summary>
        public CanvasPort()
        {
            // New ports start with Failure on and Optional off; the node's port initialisation
            // overwrites these from the specifications.
            Failure = true;
            Optional = false;
            EventMediator = null;
            Id = Guid.NewGuid().ToString();
            // Observing the selection object is what lets OnObservedChanged see size changes.
            SelectionObject.AddObserver(this);
        }

        public ICanvasNode CanvasNode
        {
            // Null when the port has no node or its node is not an ICanvasNode.
            get { return Node as ICanvasNode; }
        }

        public ICanvasLink[] CanvasLinks
        {
            get { return GetAllLinks(); }
        }

        public bool IsInputPort
        {
            // Scans the owning general node's left ports for this instance; false when detached,
            // and false for an auto-linking port that is not in that list.
            get
            {
                var retVal = false;

                if (Node != null)
                {
                    var node = Node as Northwoods.Go.GoGeneralNode;

                    for (var i = 0; i < node.LeftPortsCount; i++)
                    {
                        if (node.GetLeftPort(i) == this)
                        {
                            retVal = true;
                            break;
                        }
                    }
                }

                return retVal;
            }
        }

        public bool IsOutputPort
        {
            // Same scan over the right ports.
            get
            {
                var retVal = false;

                if (Node != null)
                {
                    var node = Node as Northwoods.Go.GoGeneralNode;

                    for (var i = 0; i < node.RightPortsCount; i++)
                    {
                        if (node.GetRightPort(i) == this)
                        {
                            retVal = true;
                            break;
                        }
                    }
                }

                return retVal;
            }
        }

        public string ID
        {
            get
            {
                return Id;
            }
        }

        public DiagramDocument DiagramDocument
        {
            // Null when there is no node or the node's document is not a DiagramDocument; every
            // event below requires it.
            get
            {
                DiagramDocument document = null;

                if (Node != null &&
                    Node.GoObject.Document != null &&
                    Node.GoObject.Document is DiagramDocument)
                {
                    document = Node.GoObject.Document as DiagramDocument;
                }

                return document;
            }
        }

        private ICanvasLink[] GetAllLinks()
        {
            // Sized from LinksCount and filled in enumeration order; a link that is not an
            // ICanvasLink leaves a null slot.
            var retVal = new ICanvasLink[LinksCount];
            var linkIndex = 0;

            foreach (Object link in Links)
            {
                retVal[linkIndex++] = link as ICanvasLink;
            }

            return retVal;
        }

        private void FireEvent(IApplicationEvent applicationEvent)
        {
            if (EventMediator != null)
            {
                EventMediator.FireEvent(applicationEvent);
            }
            else
            {
                Log.Warn("No event mediator set");
            }
        }

        public override void OnGotSelection(Northwoods.Go.GoSelection sel)
        {
            base.OnGotSelection(sel);

            if (DiagramDocument != null)
            {
                FireEvent(new ObjectSelectedEvent(DiagramDocument.ID, this));
            }
        }

        public override void DoMove(Northwoods.Go.GoView view, System.Drawing.PointF origLoc, System.Drawing.PointF newLoc)
        {
            base.DoMove(view, origLoc, newLoc);

            if (DiagramDocument != null)
            {
                FireEvent(new ObjectMovedEvent(DiagramDocument.ID, this, origLoc, newLoc));
            }
        }

        protected override void OnObservedChanged(Northwoods.Go.GoObject observed, int subhint, int oldI, object oldVal, System.Drawing.RectangleF oldRect, int newI, object newVal, System.Drawing.RectangleF newRect)
        {
            base.OnObservedChanged(observed, subhint, oldI, oldVal, oldRect, newI, newVal, newRect);

            if (observed == SelectionObject)
            {
                if (oldRect.Width != newRect.Width || oldRect.Height != newRect.Height)
                {
                    if (DiagramDocument != null)
                    {
                        FireEvent(new ObjectResizedEvent(DiagramDocument.ID, this, oldRect.Size, newRect.Size));
                    }
                }
            }
        }

        public override bool CanLinkFrom()
        {
            // A port that already has a link can start another only if it is a report port. For
            // example, an output with one link gives false, while a report output with one link
            // gives whatever the base allows.
            return base.CanLinkFrom() && 
                (LinksCount == 0 || Report);
        }

        public override bool CanLinkTo()
        {
            // Any existing link blocks a further incoming link, even for report ports.
            return base.CanLinkTo() &&
                LinksCount == 0;
        }

        public override void OnLinkChanged(Northwoods.Go.IGoLink l, int subhint, int oldI, object oldVal, System.Drawing.RectangleF oldRect, int newI, object newVal, System.Drawing.RectangleF newRect)
        {
            base.OnLinkChanged(l, subhint, oldI, oldVal, oldRect, newI, newVal, newRect);

            // Fires LinkRemovedEvent naming this port, only for the disconnect subhint, only for
            // canvas links, and only inside a DiagramDocument.
            if (subhint == LinkDisconnectedHint)
            {
                if (l is ICanvasLink)
                {
                    if (DiagramDocument != null)
                    {
                        FireEvent(new LinkRemovedEvent(DiagramDocument.ID, l as ICanvasLink, this));
                    }
                }
            }
        }

        System.Drawing.SizeF ICanvasObject.Size
        {
            get { return Size; }
        }
    }
}
