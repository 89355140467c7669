using Northwoods.Go;

namespace Elvizo.IXNEDEX.Controls.Canvas.Tools
{
    /// <summary>
    /// Moves the selection of a <see cref="DiagramView"/> with the mouse.
    /// </summary>
    public class DiagramToolDragging : GoToolDragging
    {
        public DiagramToolDragging(DiagramView view) : base(view)
        {
        }
    }
}
