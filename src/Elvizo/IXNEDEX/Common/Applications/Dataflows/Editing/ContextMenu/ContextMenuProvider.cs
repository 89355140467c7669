using System.Collections;

using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.ESDCommonUI;

using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Canvas;


namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu
{
    public class ContextMenuProvider
    {
        private IDataflowContextItemProvider[] contextItemProviders = null;

        public IDataflowContextItemProvider[] ContextItemProviders
        {
            get { return contextItemProviders; }
            set { contextItemProviders = value; }
        }
        /// <summary>
        /// Get IActionable object for the intermediary provider objects for a given object.  The object
        /// should be a Stage or Channel object.
        /// </summary>
        /// <param name="o">Node or Channel object.</param>
        /// <param name="controller">DataflowController</param>
        /// <returns>IActionable object.</returns>
        public IActionable GetActionable(object o, DataflowController controller)
        {
            // Null, not an empty actionable, means no provider offered any items.
            IActionable actionable = null;
            ArrayList items = new ArrayList();

            if (contextItemProviders != null)
            {
                foreach (IDataflowContextItemProvider contextItemProvider in contextItemProviders)
                {
                    if (contextItemProvider.CanGet(o, controller))
                    {
                        // Items keep provider order, so the first accepting provider's first item
                        // becomes the default action.
                        items.AddRange(contextItemProvider.GetActionItems(o, controller));
                    }
                }
            }

            if (items.Count > 0)
            {
                // The cast to ActionItem[] requires every provider item to be an ActionItem, or
                // ToArray throws.
                actionable = new ActionableImpl((ActionItem[])items.ToArray(typeof(ActionItem)));
            }
            return actionable;
        }
    }
}
