/*
 * Disposable state for a flow editing context: a Dirty flag, a ChangeTypes flags value, an
 * IEventMediator, and SetState, which takes one ChangeTypes value.
 */
using System;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

namespace Elvizo.IXNEDEX.Common.Applications.Editing
{
    public interface IFlowEditingContextState : IDisposable
    {
        IEventMediator EventMediator
        {
            get;
            set;
        }

        ChangeTypes DirtyType
        {
            get;
            set;
        }

        bool Dirty
        {
            get;
            set;
        }

        void SetState(ChangeTypes changeType);
    }
}
