using System.ComponentModel;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's user control; its designer code begins and ends its initialisation.
    /// </summary>
    public class UserControl : System.Windows.Forms.UserControl, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
