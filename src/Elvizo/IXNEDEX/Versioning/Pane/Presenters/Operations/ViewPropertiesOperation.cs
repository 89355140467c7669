/*
 * Shows the properties dialog for a version-properties request. When the user saves real changes,
 * it stores the new name and comment through the version manager, then copies them into the
 * selected version's row.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.SAL.Services;
using Elvizo.IXNEDEX.Versioning.Events;
using Elvizo.IXNEDEX.Versioning.Pane.ViewModels;
using Elvizo.IXNEDEX.Versioning.PropertiesDialog;
using Elvizo.IXNEDEX.Versioning.PropertiesDialog.ViewModels;
using System.Windows;

namespace Elvizo.IXNEDEX.Versioning.Pane.Presenters.Operations
{
    public class ViewPropertiesOperation : PresenterOperation
    {
        private readonly IVersionManager versionManager;
        private readonly IPropertiesDialogFactory propertiesDialogFactory;

        public ViewPropertiesOperation(IVersionManager versionManager, IPropertiesDialogFactory propertiesDialogFactory)
        {
            this.versionManager = versionManager;
            this.propertiesDialogFactory = propertiesDialogFactory;
        }

        public override void Subscribe()
        {
            SubscribeTo(typeof(ViewVersionPropertiesEvent));
        }

        public override void DoExecute(IApplicationEvent applicationEvent)
        {
            // The direct cast relies on receiving only the one event type passed to SubscribeTo;
            // any other type would throw InvalidCastException.
            ViewVersionPropertiesEvent viewVersionEvent = (ViewVersionPropertiesEvent)applicationEvent;
            // The row that is updated is the selection at the time of the request, not anything
            // carried by the event.
            VersionHistoryViewModel version = viewModel.SelectedVersion;
            PropertiesViewModel propertiesViewModel = viewVersionEvent.ViewModel;

            // All three must hold (dialog saved, view model dirty and view model enabled);
            // otherwise nothing is written.
            if (propertiesDialogFactory.Create(propertiesViewModel).ShowDialog() == EnterpriseServer.PlugInSDK.Interfaces.EditorResult.Saved && propertiesViewModel.IsDirty && propertiesViewModel.IsEnabled)
            {
                // The change is persisted first, so the row is changed only after the manager call
                // returns.
                UpdateModel(propertiesViewModel, version);
                UpdateViewModel(propertiesViewModel, version);
            }
        }

        private void UpdateModel(PropertiesViewModel propertiesViewModel, VersionHistoryViewModel version)
        {
            versionManager.Update(version.VersionId, propertiesViewModel.Name, propertiesViewModel.Comment);
        }

        private void UpdateViewModel(PropertiesViewModel propertiesViewModel, VersionHistoryViewModel version)
        {
            version.Name = propertiesViewModel.Name;
            version.Comment = propertiesViewModel.Comment;
        }
    }
}
