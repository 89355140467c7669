using System.Drawing;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The heading of a part of a page, in bold.
    /// </summary>
    public class HeaderLabel : System.Windows.Forms.Label
    {
        public HeaderLabel()
        {
            Font = new Font(Font, FontStyle.Bold);
        }
    }
}
