/*
 * Empties the pane's view-model when an ActiveViewClosedEvent arrives; CanExecute is not
 * overridden, so the base class runs this only while the pane is visible.
 */
namespace Elvizo.IXNEDEX.Versioning.Pane.Presenters.Operations
{
    using ApplicationShell.Events.Framework;
    using ApplicationShell.Events.WindowEvents;

    /// <summary>
    /// Represents the presenter operation for clearing the view-model
    /// </summary>
    public class ClearViewModelOperation : PresenterOperation
    {
        public override void Subscribe()
        {
            SubscribeTo(typeof(ActiveViewClosedEvent));
        }

        public override void DoExecute(IApplicationEvent applicationEvent)
        {
            viewModel.Clear();
        }
    }
}
