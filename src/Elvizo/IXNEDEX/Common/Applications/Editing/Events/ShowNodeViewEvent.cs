/*
 * An AbstractEvent wrapping one IViewable, fixed at construction and exposed read-only; a null
 * node is accepted and stored as is.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.Managers.Views;


namespace Elvizo.IXNEDEX.Common.Applications.Editing.Events
{
    public class ShowNodeViewEvent : AbstractEvent
    {
        private IViewable node;

        public IViewable Node
        {
            get { return node; }
        }

        public ShowNodeViewEvent(IViewable node)
        {
            this.node = node;
        }
    }

    
}
