using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Managers.Views.Events
{
    /// <summary>Asks the view with this id to load its model again.</summary>
    public class RefreshViewEvent : AbstractEvent
    {
        public RefreshViewEvent(string viewID)
        {
            ViewID = viewID;
        }

        public string ViewID { get; private set; }
    }
}
