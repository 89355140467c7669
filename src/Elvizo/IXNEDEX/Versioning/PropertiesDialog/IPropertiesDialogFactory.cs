/*
 * Contract for building the common editor dialog that edits a version properties view model.
 */
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Versioning.PropertiesDialog.ViewModels;

namespace Elvizo.IXNEDEX.Versioning.PropertiesDialog
{
    public interface IPropertiesDialogFactory
    {
        ICommonEditorDialog Create(PropertiesViewModel viewModel);
    }
}
