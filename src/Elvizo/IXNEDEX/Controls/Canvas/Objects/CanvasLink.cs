/*
 * Connects two canvas ports with an orthogonal, rounded line with jump-overs and puts an 8x8
 * circle at its midpoint, whose fill shows the link's status. The constructor attaches the link to
 * both ports, assigns a GUID, observes its selection object and builds the appearance. Selections
 * and moves are reported through an optional event mediator, but only while the link is in a
 * DiagramDocument. The status colour is chosen by priority: error red, then warning yellow unless
 * warnings are disabled in preferences, then conversion blue, then mapping black, and otherwise
 * white.
 */
using System;
using System.Drawing;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.ESDCommonUI;
using Northwoods.Go;

namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
    public class CanvasLink : GoLabeledLink, ICanvasLink
    {
        /// <summary>
        /// Read once from preferences when the type is first used; later preference changes are not
        /// seen by this field.
        /// </summary>
        private static readonly bool disableWarnings = new PreferencesRepository().IsWarningLinkDisabled;

        #region Instance Variables

        protected String id = null;

        /// <summary>
        /// The status circle, built in SetLinkAppearance; every fill method assumes it exists.
        /// </summary>
        protected GoShape middleShape = null;                
        protected IEventMediator eventMediator;

        #endregion

        #region Properties
        public IEventMediator EventMediator {
            get
            {
                return this.eventMediator;
            }
            set
            {
                this.eventMediator = value;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Each port must be an IGoPort, otherwise ArgumentNullException is thrown even for a
        /// non-null port. The from port is attached first, so a bad toPort throws after the link
        /// was already added to fromPort.
        /// </summary>
        internal CanvasLink(ICanvasPort fromPort, ICanvasPort toPort)
            : base()
        {
            IGoPort goPort = fromPort as IGoPort;

            if (goPort != null)
            {
                goPort.AddDestinationLink(this);
            }
            else
            {
                throw new ArgumentNullException("fromPort");
            }

            goPort = toPort as IGoPort;

            if (goPort != null)
            {
                goPort.AddSourceLink(this);
            }
            else
            {
                throw new ArgumentNullException("toPort");
            }

            this.id = Guid.NewGuid().ToString();   
            this.SelectionObject.AddObserver(this);               

            SetLinkAppearance();
        }

        #endregion

        #region ICanvasLink Members

        /// <summary>
        /// The setter turns a value that is not an IGoPort into null, and the getter returns null
        /// when the port is not an ICanvasPort.
        /// </summary>
        public ICanvasPort FromCanvasPort {
            get {
                return this.FromPort as ICanvasPort;
            }

            set {
                this.FromPort = value as IGoPort;
            }
        }

        public ICanvasPort ToCanvasPort
        {
            get
            {
                return this.ToPort as ICanvasPort;
            }

            set
            {
                this.ToPort = value as IGoPort;
            }
        }

        public String ID {
            get {
                return this.id;
            }
        }
        #endregion

        #region Properties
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

        #region Methods

        private void FireEvent(IApplicationEvent applicationEvent)
        {
            if (this.eventMediator != null)
            {
                this.eventMediator.FireEvent(applicationEvent);
            }
        }

        #region GoObject Overrides
        /// <summary>
        /// The base selection handling runs before the event, and nothing is fired outside a
        /// DiagramDocument.
        /// </summary>
        public override void OnGotSelection(GoSelection sel)
        {
            base.OnGotSelection(sel);

            if(this.DiagramDocument != null)
            {
                FireEvent(new ObjectSelectedEvent(this.DiagramDocument.ID, this));
            }
        }

        #region Moving
        /// <summary>
        /// The move is applied first and only then reported, so listeners of ObjectMovedEvent
        /// cannot cancel it.
        /// </summary>
        public override void DoMove(GoView view, PointF origLoc, PointF newLoc)
        {
            base.DoMove(view, origLoc, newLoc);

            if (this.DiagramDocument != null)
            {
                FireEvent(new ObjectMovedEvent(this.DiagramDocument.ID, this, origLoc, newLoc));
            }            
        }
        #endregion
        #endregion
        #region ICanvasObject methods

        /** Set the fill of the middle shape to black (used to denote a valid link) or white
           * (used to denote an invalid or empty link) */
        public void SetCircleFill(Boolean filled)
        {
            // Leaves the status flags untouched, so the next UpdateLinkStatus replaces this fill.
            if(filled)
            {
                this.middleShape.Brush = Brushes.Black;
            }
            else
            {
                this.middleShape.Brush = Brushes.White;
            }
        }

        public Boolean HasMapping { get; set; }

        public Boolean HasConversion { get; set; }
 
        public Boolean HasError { get; set; }
 
        /// <summary>
        /// SetLinkStatus never assigns this flag, so a warning survives status updates until it is
        /// cleared directly.
        /// </summary>
        public Boolean HasWarning { get; set; }

        /// <summary>
        /// Overwrites three flags, keeps HasWarning, and repaints the circle straight away.
        /// </summary>
        public void SetLinkStatus(Boolean hasMapping, Boolean hasConversion, Boolean hasErrors)
        {
            this.HasMapping = hasMapping;
            this.HasConversion = hasConversion;
            this.HasError = hasErrors;

            this.UpdateLinkStatus();
        }

        /// <summary>
        /// Example: no error, a warning with warnings disabled, and a conversion gives blue; with
        /// warnings enabled it would be yellow.
        /// </summary>
        public void UpdateLinkStatus()
        {          
            if (HasError)
            {
                this.middleShape.Brush = Brushes.Red;
            }
            else if (HasWarning && !CanvasLink.disableWarnings)
            {
                this.middleShape.Brush = Brushes.Yellow;
            }
            else if (HasConversion)
            {
                this.middleShape.Brush = Brushes.Blue;
            }
            else if (HasMapping)
            {
                this.middleShape.Brush = Brushes.Black;
            }
            else
            {
                this.middleShape.Brush = Brushes.White;
            }
        }

        /// <summary>
        /// Called from the constructor, so an override runs before a subclass constructor body and
        /// must still set middleShape.
        /// </summary>
        protected virtual void SetLinkAppearance()
        {
            this.middleShape = new GoEllipse();
            this.middleShape.Size = new SizeF(8, 8);
            this.middleShape.Selectable = false;
            this.middleShape.Deletable = false;
            this.middleShape.Brush = Brushes.White;
            this.middleShape.Resizable = false;

            this.MidLabel = this.middleShape;
            this.MidLabelCentered = true;
            this.Relinkable = true;
            this.Style = GoStrokeStyle.RoundedLineWithJumpOvers;
            this.Orthogonal = true;
            this.Copyable = false;
        }
        #endregion

        /// <summary>
        /// Explicit interface implementation that exposes the link's own Size.
        /// </summary>
        SizeF ICanvasObject.Size {
            get {
                return Size;
            }
        }
        #endregion
    }
}
