using Elvizo.IXNEDEX.Versioning.Pane.ViewModels;
using Elvizo.IXNEDEX.Versioning.Pane.Views;

namespace Elvizo.IXNEDEX.Versioning.Pane.Presenters
{
    /// <summary>
    /// The Versions pane's presenter as its operations and view see it.
    /// </summary>
    public interface IVersionsPresenter
    {
        VersionsViewModel ViewModel { get; }

        IVersionsView View { get; }
    }
}
