/*
 * Declares a version-deletion event that carries no data.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Versioning.Events
{
    public class DeleteVersionEvent : AbstractEvent
    {
        public DeleteVersionEvent()
        {
        }
    }
}
