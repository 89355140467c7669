/*
 * Contract for a versions-pane operation: Subscribe registers the events it handles, CanExecute
 * gates an event, and Execute and DoExecute run it against the presenter.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Versioning.Pane.ViewModels;

namespace Elvizo.IXNEDEX.Versioning.Pane.Presenters.Operations
{
    public interface IPresenterOperation
    {
        IVersionsPresenter Presenter { get; set; }

        IEventMediator EventMediator { get; set; }

        void Subscribe();

        bool CanExecute(IApplicationEvent appEvent);

        void Execute(IApplicationEvent appEvent);

        void DoExecute(IApplicationEvent appEvent);
    }
}
