using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.Common.Applications.Editing;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Events
{
    /// <summary>Fired before a version's definition is exposed; a handler may set Cancel.</summary>
    public class BeforeFlowExposedEvent<T> : AbstractCancellableEvent
    {
        public BeforeFlowExposedEvent(T definition, ChangeTypes changeType)
        {
            Definition = definition;
            ChangeType = changeType;
        }

        public T Definition { get; private set; }

        public ChangeTypes ChangeType { get; private set; }
    }
}
