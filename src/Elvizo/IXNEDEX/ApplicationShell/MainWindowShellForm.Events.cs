using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell.Events.WindowEvents;

namespace Elvizo.IXNEDEX.ApplicationShell
{
    public partial class MainWindowShellForm
    {
        /// <summary>
        /// Subscribes the form's event handlers, which reach the mediator once it is set, and
        /// attaches the form's own Shown and HelpRequested handlers.
        /// </summary>
        private void InitializeEventSubscriptions()
        {
            eventSubscriptions = new IEventSubscription[]
            {
                new EventSubscription(typeof(RefreshEvent), OnRefreshEvent),
                new EventSubscription(typeof(RequestExitEvent), OnRequestExitEvent),
                new EventSubscription(typeof(ActiveViewGainedFocusEvent), OnActiveViewGainedFocusEvent),
                new EventSubscription(typeof(WindowShowEvent), OnWindowShowEvent),
                new EventSubscription(typeof(RefreshToolEvent), OnRefreshToolEvent),
                new EventSubscription(typeof(RemoveToolsEvent), OnRemoveToolsEvent)
            };
            eventHelper = new EventHelper(eventSubscriptions);
            Shown += MainWindowShellForm_Shown;
            HelpRequested += MainWindowShellForm_HelpRequested;
        }
    }
}
