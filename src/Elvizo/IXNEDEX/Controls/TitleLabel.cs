using System.Drawing;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The title of a page, in bold, with a help mark where the page has help.
    /// </summary>
    public class TitleLabel : System.Windows.Forms.Label
    {
        private bool showHelpButton;

        public TitleLabel()
        {
            Font = new Font(Font, FontStyle.Bold);
        }

        public bool ShowHelpButton
        {
            get { return showHelpButton; }
            set
            {
                showHelpButton = value;
                Image = value ? SystemIcons.Question.ToBitmap() : null;
                ImageAlign = ContentAlignment.MiddleRight;
            }
        }
    }
}
