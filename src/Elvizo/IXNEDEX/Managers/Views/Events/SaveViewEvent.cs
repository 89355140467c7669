using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Managers.Views.Events
{
    /// <summary>Asks the view with this id to save its changes; HasValidated tells that the editor has validated it already, with IsValid its result.</summary>
    public class SaveViewEvent : AbstractEvent
    {
        public SaveViewEvent(string viewID)
        {
            ViewID = viewID;
        }

        public string ViewID { get; private set; }

        public bool HasValidated { get; set; }

        public bool IsValid { get; set; }
    }
}
