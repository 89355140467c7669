/*
 * Shows a read-only message balloon attached to a canvas node, placed above and to the right of it
 * and removed as soon as it is selected. While it sits in a DiagramDocument, a width or height
 * change of its selection object is reported as an ObjectResizedEvent through the optional event
 * mediator. With no mediator set, the event is dropped without error.
 */
using System;
using System.Drawing;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Northwoods.Go;


namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
    public class CanvasBalloon : GoBalloon, ICanvasObject
    {
        /// <summary>
        /// Passed to GoBalloon.BaseWidth to set the width of the balloon's pointer base where it
        /// meets the box.
        /// </summary>
        private const int BASEWIDTH = 20;
        protected IEventMediator eventMediator;
        protected string id;

        public IEventMediator EventMediator
        {
            get { return eventMediator; }
            set { eventMediator = value; }
        }

        private DiagramDocument DiagramDocument
        {
            get
            {
                DiagramDocument diagramDocument = null;
                if (Document is DiagramDocument)
                {
                    diagramDocument = Document as DiagramDocument;
                }
                return diagramDocument;
            }
        }

        public CanvasBalloon(GoObject canvasNode, string message)
        {
            // A fresh GUID gives each balloon its own ID, which resize events carry to identify
            // the sender.
            this.id = Guid.NewGuid().ToString();
            Text = message;
            Anchor = canvasNode;
            // Placement is relative to the node's position: a node at (100, 200) puts the
            // balloon's bottom at y = 160 and its right edge at x = 400.
            Bottom = canvasNode.Position.Y - 40;
            Right = canvasNode.Position.X + 300;
            BaseWidth = BASEWIDTH;
            // set the GoComment to not be editiable				
            this.Editable = false;
            Label.Editable = false;
            // A node not yet in a document leaves the balloon unadded; the caller must then add it
            // to a document itself.
            if (canvasNode.Document != null)
                canvasNode.Document.Add(this);
        }

        public override void OnGotSelection(GoSelection sel)
        {
            // Selecting the balloon removes it from its document, so a click dismisses it instead
            // of selecting it.
            Remove();
        }

        protected override void OnObservedChanged(
            GoObject observed, int subhint,
            int oldI, object oldVal, RectangleF oldRect,
            int newI, object newVal, RectangleF newRect)
        {
            base.OnObservedChanged(observed, subhint, oldI, oldVal, oldRect, newI, newVal, newRect);
            if (observed == SelectionObject)
            {
                // Any size difference at all fires the event here, even a fraction of a unit.
                if (oldRect.Width != newRect.Width ||
                    oldRect.Height != newRect.Height)
                {
                    if (DiagramDocument != null)
                    {
                        FireEvent(new ObjectResizedEvent(DiagramDocument.ID, this, oldRect.Size, newRect.Size));
                    }
                }
            }
        }

        private void FireEvent(IApplicationEvent applicationEvent)
        {
            if (eventMediator != null)
            {
                eventMediator.FireEvent(applicationEvent);
            }
        }

        #region ICanvasObject Members

        public string ID
        {
            get { return id; }
        }

        SizeF ICanvasObject.Size
        {
            get { return Size; }
        }

        #endregion
    }
}
