using System.Drawing;

namespace Elvizo.IXNEDEX.Managers.Painters
{
    /// <summary>
    /// Gives the image that stands for an item, such as a node on the canvas or a menu entry.
    /// </summary>
    public interface IPainter
    {
        Image Image { get; }
    }
}
