using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Managers.Views.Events
{
    /// <summary>Asks the view with this id to drop its changes.</summary>
    public class RevertViewEvent : AbstractEvent
    {
        public RevertViewEvent(string viewID)
        {
            ViewID = viewID;
        }

        public string ViewID { get; private set; }
    }
}
