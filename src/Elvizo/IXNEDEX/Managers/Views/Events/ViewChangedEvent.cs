using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Managers.Views.Events
{
    /// <summary>Tells that the view with this id has saved changes into its model.</summary>
    public class ViewChangedEvent : AbstractEvent
    {
        public ViewChangedEvent(string viewID)
        {
            ViewID = viewID;
        }

        public string ViewID { get; private set; }
    }
}
