using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.BLL.Mediators
{
    /// <summary>A view was asked to save: whether it was valid and so saved.</summary>
    public class AfterSaveEvent : AbstractEvent
    {
        public AfterSaveEvent(bool isValid)
        {
            IsValid = isValid;
        }

        public bool IsValid { get; private set; }
    }
}
