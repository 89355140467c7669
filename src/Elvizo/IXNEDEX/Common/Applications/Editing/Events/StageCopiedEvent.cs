/*
 * A data-free AbstractEvent subclass whose type is its whole message.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Events
{
    public class StageCopiedEvent : AbstractEvent
    {
        public StageCopiedEvent() : base()
        {
        }
    }
}
