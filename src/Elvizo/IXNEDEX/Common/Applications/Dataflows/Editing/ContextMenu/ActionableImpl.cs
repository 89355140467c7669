using System;

using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Properties;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu
{
    /// <summary>
    /// Implements IActionable interface
    /// </summary>
    public class ActionableImpl : IActionable
    {
        /// <summary>
        /// Set once by the constructor and never null after it.
        /// </summary>
        private ActionItem[] actionItems = null;

        public ActionableImpl(ActionItem[] items)
        {
            if (items == null)
            {
                throw new System.ArgumentNullException(Resources.ItemsNullException);
            }
            this.actionItems = items;
        }
        #region IActionable Members

        /// <summary>
        /// Returns the default action.
        /// </summary>
        /// <remarks>
        /// For this implementation, the default action is the first item in the list of action items.
        /// </remarks>
        public ActionItem DefaultAction
        {
            get
            {
                // Throws IndexOutOfRangeException when built with an empty array;
                // ContextMenuProvider never does this.
                return this.actionItems[0];
            }
        }

        /// <summary>
        /// Get the action items for the object.
        /// </summary>
        public ActionItem[] Actions
        {
            get
            {
                // The internal array itself is returned, so changes made by a caller show up here.
                return this.actionItems;
            }
        }
        #endregion
    }
}
