/*
 * Declares a version-promotion event that carries no data of its own.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace Elvizo.IXNEDEX.Versioning.Events
{
    public class PromoteVersionEvent : AbstractEvent
    {
    }
}
