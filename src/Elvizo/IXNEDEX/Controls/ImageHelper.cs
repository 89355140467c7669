using System.Drawing;
using Elvizo.IXNEDEX.Utilities;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// Images that the windows share.
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>The program's icon, for a window's title bar.</summary>
        public static Icon GetAppIcon()
        {
            return ImageManager.GetAppIcon();
        }
    }
}
