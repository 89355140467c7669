using System.Windows.Forms;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// A sunken line that separates parts of a form.
    /// </summary>
    public class BevelLabel : System.Windows.Forms.Label
    {
        public BevelLabel()
        {
            AutoSize = false;
            Height = 2;
            BorderStyle = BorderStyle.Fixed3D;
        }
    }
}
