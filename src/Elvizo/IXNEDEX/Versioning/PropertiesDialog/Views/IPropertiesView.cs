/*
 * Properties dialog view contract, exposing only a message box so the presenter can report
 * problems to the user.
 */
using Elvizo.IXNEDEX.CM;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Controls.Wpf;
using Elvizo.IXNEDEX.Versioning.PropertiesDialog.Presenters;

namespace Elvizo.IXNEDEX.Versioning.PropertiesDialog.Views
{
    public interface IPropertiesView : IView<IPropertiesPresenter>
    {
        MessageResult ShowMessageBox(string text, string caption, MessageButtons buttons, MessageIcon icon);
    }
}
