/*
 * Properties dialog presenter contract, adding a Validate check that returns whether the entered
 * values are acceptable.
 */
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Controls.Wpf;
using Elvizo.IXNEDEX.Versioning.PropertiesDialog.ViewModels;
using Elvizo.IXNEDEX.Versioning.PropertiesDialog.Views;

namespace Elvizo.IXNEDEX.Versioning.PropertiesDialog.Presenters
{
    public interface IPropertiesPresenter : IPresenter<IPropertiesView, PropertiesViewModel>
    {
        bool Validate();
    }
}
