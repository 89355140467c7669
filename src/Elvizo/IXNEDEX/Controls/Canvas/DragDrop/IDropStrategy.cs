using System.Windows.Forms;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas.DragDrop
{
    /// <summary>
    /// A strategy used to determine if a drag/drop
    /// can be accepted and what happens when an object
    /// (or ICanvasObject) is dropped.
    /// </summary>
    public interface IDropStrategy
    {
        /// <summary>
        /// Determines if the dragEventArgs can be dropped onto the view.
        /// This method should be called in the dragEnter, or dragOver, events.
        /// </summary>
        /// <param name="view">The view being dropped onto.</param>
        /// <param name="dragEventArgs">The drag data being dropped.</param>
        /// <returns>True if the data can be dropped, false otherwise.</returns>
        bool CanDrop(DiagramView view, DragEventArgs dragEventArgs);

        /// <summary>
        /// Handles the dropping of the dragEventArgs onto the view.
        /// This method should be called in the dragDrop event.
        /// </summary>
        /// <param name="view"></param>
        /// <param name="dragEventArgs"></param>
        /// <returns></returns>
        ICanvasObject[] Drop(DiagramView view, DragEventArgs dragEventArgs);
    }
}
