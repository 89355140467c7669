using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

namespace Elvizo.IXNEDEX.Dataflows.Stages.Views.NoOptions
{
    /// <summary>
    /// The view of a stage that has no options; the view builder gives it the event mediator.
    /// </summary>
    public class NoOptionsStageView
    {
        public IEventMediator EventMediator { get; set; }
    }
}
