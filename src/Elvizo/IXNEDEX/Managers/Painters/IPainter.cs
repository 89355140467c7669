using System.Drawing;
using Elvizo.IXNEDEX.Managers.Models;

namespace Elvizo.IXNEDEX.Managers.Painters
{
    /// <summary>
    /// Gives the image and texts that stand for an item, such as a node on the canvas, a palette entry or a menu entry.
    /// </summary>
    public interface IPainter
    {
        string ID { get; }

        Image Image { get; }

        string Tooltip { get; }

        string Label { get; }

        string Folder { get; }

        Image FolderImage { get; }

        void Initialize(IModel model);

        void Shutdown();
    }
}
