/*
 * Accepts drag data that carries an ICanvasObject and places it on a DiagramView. CanDrop only
 * checks that the data offers that type. Drop reads the object and requires it to also be a
 * GoObject. It then moves the object to the drop point in document coordinates and adds it to the
 * view's document. If a mediator has been set, it finally fires an ObjectDroppedEvent.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using System.Windows.Forms;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using NW = Northwoods.Go;

namespace Elvizo.IXNEDEX.Controls.Canvas.DragDrop
{
    /// <summary>
    /// A strategy that will handle drops of ICanvasObjects.
    /// </summary>
    public class CanvasObjectDropStrategy : IDropStrategy
    {
        #region Instance Members

        /// <summary>
        /// Optional; when null, drops still happen but no ObjectDroppedEvent is fired.
        /// </summary>
        private IEventMediator eventMediator;

        #endregion

        #region Properties

        public IEventMediator EventMediator
        {
            get
            {
                return eventMediator;
            }
            set
            {
                eventMediator = value;
            }
        }

        #endregion

        #region Construction

        public CanvasObjectDropStrategy()
        {
        }

        #endregion

        #region IDropStrategy Members

        public bool CanDrop(DiagramView view, DragEventArgs dragEventArgs)
        {
            bool can = dragEventArgs.Data.GetDataPresent(typeof(ICanvasObject));
            return can;
        }

        public ICanvasObject[] Drop(DiagramView view, DragEventArgs dragEventArgs)
        {
            ICanvasObject[] objects = null;
            ICanvasObject canvasObject = dragEventArgs.Data.GetData(typeof(ICanvasObject)) as ICanvasObject;
            // An object that is not a GoObject cannot go into the Go document, so nothing is added
            // and null is returned rather than an empty array.
            if (canvasObject != null && canvasObject is NW.GoObject)
            {
                objects = new ICanvasObject[] { canvasObject };
                NW.GoObject goObj = canvasObject as NW.GoObject;
                // DragEventArgs X and Y are screen coordinates, so they are mapped to client
                // coordinates first and then to document coordinates.
                goObj.Location = view.ConvertViewToDoc(view.PointToClient(new System.Drawing.Point(dragEventArgs.X, dragEventArgs.Y)));
                view.Document.Add(goObj);

                // Fired after the add, so handlers see the object already in the document at its
                // final location.
                if (eventMediator != null)
                {
                    eventMediator.FireEvent(new ObjectDroppedEvent(view.ID, canvasObject, goObj.Location));
                }
            }

            return objects;
        }

        #endregion
    }
}
