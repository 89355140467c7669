/*
 * Keeps a small icon node, carrying an editable message label, on a canvas link, positioned from
 * the link and an input/output flag and moved along whenever the link changes. After construction,
 * Initialize must run: it builds the label, sets the editing flags, places the node, attaches the
 * icon and registers the node as an observer of its link, so link changes reach OnObservedChanged
 * and UpdatePosition. A drag is deferred: DoMove only records the locations and subscribes once to
 * the view's SelectionMoved. When the drag ends, the handler fires an ObjectMoveEvent and applies
 * the move only if no listener cancelled it. Move re-targets the node to another link and
 * re-registers it as an observer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Utilities;
using log4net;
using Northwoods.Go;

namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
    public class CanvasInspectionPoint : GoGeneralNode, ICanvasInspectionPoint
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CanvasInspectionPoint));

        /// <summary>
        /// Added to the computed position's Y, so the node sits 8 units off the position the
        /// algorithm returns.
        /// </summary>
        private const int IP_Y_OFFSET = -8;
        private const int INSPECTION_POINT_IMAGE_SIZE = 16;        
        private const String PREVIEW_POINT_IMAGE_NAME = "table_view_16.png";

        /// <summary>
        /// May be null; FireEvent then drops events, and CanvasText labels receive the null
        /// mediator.
        /// </summary>
        protected IEventMediator eventMediator;
        private CanvasAlgorithms canvasAlgorithms;

        #region Instance Variables

        /// <summary>
        /// A fresh GUID per instance that nothing here reassigns, so it identifies the node even
        /// when the label text is the same.
        /// </summary>
        protected String id = null;
        protected String label = null;
        /// <summary>
        /// The link this node is placed on and observes; only Move replaces it after construction.
        /// </summary>
        protected ICanvasLink canvasLink = null;
        protected Boolean isInputChannel = false;

        #endregion

        #region Overrides
        /// <summary>
        /// The setter writes through to TopLabel, which exists only after Initialize ran with a
        /// non-null label.
        /// </summary>
        public override string Text
        {
            get
            {
                return this.label;
            }
            set
            {
                this.label = value;
                this.TopLabel.Text = value;
            }
        }

        /// <summary>
        /// Mapped onto Center, so every position assigned by SetPosition names the node's center
        /// point.
        /// </summary>
        public override PointF Location
        {
            get
            {
                return this.Center;
            }

            set
            {
                this.Center = value;
            }
        }
        #endregion

        #region Properties

        public Boolean IsInputChannel
        {
            get
            {
                return this.isInputChannel;
            }
        }

        /// <summary>
        /// Null when the node is not in a DiagramDocument; DoMove uses that to ignore drags outside
        /// one.
        /// </summary>
        private DiagramDocument DiagramDocument
        {
            get
            {
                DiagramDocument diagramDocument = null;

                if (this.Document is DiagramDocument)
                {
                    diagramDocument = this.Document as DiagramDocument;
                }

                return diagramDocument;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores state: there is no label, icon, position or link observation until
        /// Initialize is called.
        /// </summary>
        public CanvasInspectionPoint(ICanvasLink link, Boolean isInputChannel, String message, IEventMediator eventMediator)
        {
            this.eventMediator = eventMediator;
            this.canvasAlgorithms = new CanvasAlgorithms();

            this.id = Guid.NewGuid().ToString();
            this.label = message;
            this.isInputChannel = isInputChannel;
            this.canvasLink = link;
        }
        #endregion

        #region Initialization/initial settings

        public void Initialize()
        {
            // Passing false gives MiddleLeft alignment when vertical and MiddleTop when
            // horizontal; the label is then made editable, overriding CreateLabel's non-editable
            // default.
            this.TopLabel = CreateLabel(false, this.label);
            if (this.TopLabel != null)
            {
                this.TopLabel.Editable = true;
            }

            this.Editable = false;
            this.Movable = true;
            this.Reshapable = false;
            this.Resizable = false;
            this.Deletable = true;
            this.Copyable = false;

            UpdatePosition();

            SetImage();
            AddObserver();            
        }

        /// <summary>
        /// Links that are not GoObjects are skipped silently, so such a node never follows its
        /// link.
        /// </summary>
        private void AddObserver()
        {
            GoObject canvasLinkObject = this.canvasLink as GoObject;

            if(canvasLinkObject != null)
            {
                canvasLinkObject.AddObserver(this);                
            }
        }

        private void RemoveObserver()
        {
            GoObject canvasLinkObject = this.canvasLink as GoObject;

            if (canvasLinkObject != null)
            {
                canvasLinkObject.RemoveObserver(this);
            }
        }

        private void SetImage()
        {
            GoImage image = new GoImage();
            Image theImage = ImageManager.GetImage(CanvasInspectionPoint.PREVIEW_POINT_IMAGE_NAME);

            // Scales the image to a 16x16 thumbnail; the null callback and zero IntPtr are the
            // arguments GetThumbnailImage requires.
            image.Image = theImage.GetThumbnailImage(INSPECTION_POINT_IMAGE_SIZE, INSPECTION_POINT_IMAGE_SIZE, null, new IntPtr());
            image.Selectable = false;

            this.Icon = image;
        }

        /// <summary>
        /// PointF.Empty means no position, and the node stays where it is. Example: (120, 40)
        /// becomes a Location of (120, 32).
        /// </summary>
        private void SetPosition(ICanvasLink theCanvasLink)
        {
            PointF position = this.canvasAlgorithms.GetInspectionPointPosition(theCanvasLink, this.isInputChannel);

            if (position != PointF.Empty)
            {
                position.Y += IP_Y_OFFSET;
                this.Location = position;
            }
        }

        #endregion

        #region Methods            

        public override string ToString()
        {
            return this.label;
        }

        /// <summary>
        /// Returns null for null text, leaving the node without that label.
        /// </summary>
        protected override GoText CreateLabel(Boolean top, String text)
        {
            CanvasText textObject = null;

            if (text != null)
            {
                textObject = new CanvasText();
                textObject.Text = text;
                textObject.EventMediator = this.eventMediator;

                if (Orientation == Orientation.Vertical)
                {
                    if (top)
                    {
                        textObject.Alignment = GoObject.MiddleRight;
                    }
                    else
                    {
                        textObject.Alignment = GoObject.MiddleLeft;
                    }
                }
                else
                {
                    if (top)
                    {
                        textObject.Alignment = GoObject.MiddleBottom;
                    }
                    else
                    {
                        textObject.Alignment = GoObject.MiddleTop;
                    }
                }

                textObject.Editable = false;
            }

            return textObject;
        }

        /// <summary>
        /// Any change reported by an observed link recomputes the position; the base call still
        /// runs afterwards.
        /// </summary>
        protected override void OnObservedChanged(GoObject observed, int subhint, int oldI, object oldVal, RectangleF oldRect, int newI, object newVal, RectangleF newRect)
        {            
            if (observed != null)
            {
                if (observed is ICanvasLink)
                {
                    UpdatePosition();
                }
            }

            base.OnObservedChanged(observed, subhint, oldI, oldVal, oldRect, newI, newVal, newRect);
        }

        public override void OnGotSelection(GoSelection selection)
        {
            // With exactly two selected objects that are both inspection points, this node calls
            // Select on itself before the base handling; any other selection goes straight to the
            // base.
            if (selection.Count == 2)
            {
                Boolean bothAreCanvasInspectionPoints = true;
                
                foreach(GoObject theObject in selection)
                {
                    if(!(theObject is CanvasInspectionPoint))
                    {
                        bothAreCanvasInspectionPoints = false;
                        break;
                    }
                }

                if(bothAreCanvasInspectionPoints)
                {
                    selection.Select(this);
                }
            }

            base.OnGotSelection(selection);
        }

        /// <summary>
        /// Drag state shared between DoMove and view_SelectionMoved; moving ensures only one
        /// subscription per drag.
        /// </summary>
        private PointF originalLocation;
        private PointF newLocation;
        private GoView view;
        private Boolean moving = false;

        #region Moving

        /// <summary>
        /// Does not call the base, so the node does not move during the drag; each call overwrites
        /// the stored locations, so those from the latest call are used.
        /// </summary>
        public override void DoMove(GoView theView, PointF origLoc, PointF newLoc)
        {
            if (this.DiagramDocument != null)
            {
                this.originalLocation = origLoc;
                this.newLocation = newLoc;
                this.view = theView;

                if (!moving)
                {
                    log.DebugFormat("Added SelectionMoved event handler");

                    this.view.SelectionMoved += view_SelectionMoved;
                    this.moving = true;
                }
            }
        }

        /// <summary>
        /// Unsubscribes first, so the next drag subscribes again. Listeners may cancel the move or
        /// change NewLocation, and the node moves to the event's NewLocation.
        /// </summary>
        private void view_SelectionMoved(object sender, System.EventArgs e)
        {
            log.Debug("SelectionMoved() called");

            moving = false;

            this.view.SelectionMoved -= view_SelectionMoved;

            // Reads DiagramDocument again, so the node must still be in one when the drag ends.
            ObjectMoveEvent objectMoveEvent = new ObjectMoveEvent(this.DiagramDocument.ID, this, this.originalLocation, this.newLocation, this.view);

            FireEvent(objectMoveEvent);

            if (!objectMoveEvent.Cancel)
            {
                base.DoMove(this.view, this.originalLocation, objectMoveEvent.NewLocation);
            }
        }
        #endregion

        private void FireEvent(IApplicationEvent applicationEvent)
        {
            // With no mediator, a move event is never cancelled and the move is applied as
            // dragged.
            if(this.eventMediator != null)
            {
                this.eventMediator.FireEvent(applicationEvent);
            }
        }
        #endregion

        #region ICanvasInspectionPoint Methods

        public String ID
        {
            get
            {
                return this.id;
            }
        }


        /// <summary>
        /// IsSameChannel compares with the current link, so it must run before canvasLink is
        /// replaced.
        /// </summary>
        public void Move(ICanvasLink newLink, Boolean newIsInputChannel)
        {
            if (newLink == null)
            {
                throw new ArgumentNullException("newLink");
            }

            if (!IsSameChannel(newLink))
            {
                RemoveObserver();
            }

            this.canvasLink = newLink;
            this.isInputChannel = newIsInputChannel;

            UpdatePosition();
            AddObserver();
        }

        /// <summary>
        /// Matches by link ID rather than by reference; both the current link and the argument must
        /// be non-null.
        /// </summary>
        public Boolean IsSamePosition(ICanvasLink link, Boolean isLinkInput)
        {
            return this.canvasLink.ID.Equals(link.ID) && this.isInputChannel == isLinkInput;
        }
        public Boolean IsSameChannel(ICanvasLink link)
        {
            return this.canvasLink.ID.Equals(link.ID);
        }

        public void UpdatePosition()
        {
            SetPosition(this.canvasLink);
        }

        #endregion

        /// <summary>
        /// Explicit interface implementation that exposes the node's own Size.
        /// </summary>
        SizeF ICanvasObject.Size
        {
            get
            {
                return Size;
            }
        }
    }
}
