/*
 * A data-free AbstractEvent subclass; handlers can tell it apart only by its type.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace  Elvizo.IXNEDEX.Common.Applications.Editing.Events
{
    public class PasteStageAsSinkEvent : AbstractEvent
    {
        public PasteStageAsSinkEvent() : base()
        {
        }
    }
}
