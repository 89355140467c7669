using System;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Controls.Wpf.SearchTextBox
{
    /// <summary>
    /// A search box: a text box that raises Search each time its text changes. Built on the
    /// Windows Forms text box, as WPF does not run here.
    /// </summary>
    public class SearchTextBox : TextBox
    {
        public event EventHandler Search;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Search?.Invoke(this, EventArgs.Empty);
        }
    }
}
