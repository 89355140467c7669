/*
 * Blank user control whose designer setup only assigns its name; it adds no behavior of its own.
 */
#region Using directives

using System.Windows.Forms;

#endregion

namespace Elvizo.ESDCommonUI
{
    public class DatabaseBrowserControl : Elvizo.IXNEDEX.Controls.UserControl
    {
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            //
            // DatabaseBrowserControl
            //
            this.Name = "DatabaseBrowserControl";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
        public DatabaseBrowserControl()
        {
            InitializeComponent();
        }
    }
}
