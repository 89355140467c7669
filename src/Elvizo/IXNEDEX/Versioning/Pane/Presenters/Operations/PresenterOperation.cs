/*
 * Base for the versions pane's operations: each subscribes its Execute method to event types
 * through the mediator. Execute runs DoExecute only when CanExecute allows it, which by default
 * means the pane is visible. Presenter and EventMediator must be set before Subscribe, since
 * SubscribeTo and the viewModel and view accessors read them. Any exception from CanExecute or
 * DoExecute is logged and shown in the view, then OnError runs, which by default fires a
 * RefreshVersionsEvent to reload the list.
 */
namespace Elvizo.IXNEDEX.Versioning.Pane.Presenters.Operations
{
    using System;
    using ApplicationShell.Events.Framework;
    using ApplicationShell.Events.Versioning;
    using log4net;
    using ViewModels;
    using Views;

    /// <summary>
    /// Represents a presenter operation object
    /// </summary>
    public abstract class PresenterOperation : IPresenterOperation
    {
        private static readonly ILog log = LogManager.GetLogger(typeof (PresenterOperation));

        public abstract void Subscribe();
        public abstract void DoExecute(IApplicationEvent appEvent);

        public IEventMediator EventMediator { get; set; }
        public IVersionsPresenter Presenter { get; set; }

        /// <summary>
        /// Subscribes to host events
        /// </summary>
        /// <param name="eventTypes">The event types</param>
        public virtual void SubscribeTo(params Type[] eventTypes)
        {
            foreach (var type in eventTypes)
            {
                EventMediator.Subscribe(new EventSubscription(type, Execute));
            }
        }

        public virtual bool CanExecute(IApplicationEvent appEvent)
        {
            return viewModel.Visible;
        }

        public virtual void Execute(IApplicationEvent appEvent)
        {
            try
            {
                if (CanExecute(appEvent))
                {
                    DoExecute(appEvent);
                }
            }
            catch (Exception ex)
            {
                log.Error("Error executing presenter operation", ex);
                view.ShowError(Properties.Resources.ErrorExecutingOperation, ex);
                OnError();
            }
        }

        /// <summary>
        /// Both accessors read through Presenter on every use, so they reflect a view or view-model
        /// assigned to the presenter after subscription.
        /// </summary>
        protected VersionsViewModel viewModel
        {
            get { return Presenter.ViewModel; }
        }

        protected IVersionsView view
        {
            get { return Presenter.View; }
        }

        protected virtual void OnError()
        {
            EventMediator.FireEvent(new RefreshVersionsEvent());
        }
    }
}
