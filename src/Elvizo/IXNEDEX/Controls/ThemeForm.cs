using System.Windows.Forms;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// Base of the program's forms: takes the font of the theme in use.
    /// </summary>
    public class ThemeForm : Form
    {
        public ThemeForm()
        {
            Font = (System.Drawing.Font)Theme.GetTheme().ControlProperty("ClientArea", "Font") ?? Font;
        }
    }
}
