using System;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI
{
    /// <summary>
    /// This is an entry added to drop down list to gather a target for a variable.
    /// It contains a display string that is shown in the drop down list and an action that will be 
    /// fired when the entry is selected.
    /// </summary>
    public class VariableChoiceAction
    {
        /// <summary>
        /// Any action that can execute without prompt for a new target
        /// </summary>
        private VariableChoiceActionHandler handler;

        /// <summary>
        /// String that this action will display
        /// </summary>
        private string text = string.Empty;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="displayText">Action list name</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="displayText" /> is null</exception>
        public VariableChoiceAction(string displayText)
        {
            // Check parameter
            if (displayText == null)
            {
                // This form has no handler, so Execute on it always returns null and the caller
                // keeps its current target.
                throw new ArgumentNullException("displayText");
            }

            // Store the display string
            this.text = displayText;            
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="displayText">Action list name</param>
        /// <param name="actionHandler">Delegate to be invoked when display name is selected</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="displayText" /> is null</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="actionHandler" /> is null</exception>
        public VariableChoiceAction(string displayText, VariableChoiceActionHandler actionHandler)
        {
            // Check that display string is not null
            if (displayText == null)
            {
                // The display text must not be null, because ToString returns it and it is used
                // both for the combo display and for matching against a target's text.
                throw new ArgumentNullException("displayText");
            }

            // Check that handler is not null
            if (actionHandler == null)
            {
                throw new ArgumentNullException("actionHandler");
            }

            // Store the display string
            this.text = displayText;

            // Store the delegate
            this.handler = actionHandler;
        }
        #region Public methods
        /// <summary>
        /// Execute the embedded action.
        /// </summary>
        /// <returns>New target if one has been selected; else null</returns>
        public IVariableTarget Execute(bool browseFileServers)
        {
            // Null means that no new target was chosen, for example when the user cancels.
            IVariableTarget target = null;

            // The handler is null only when the single-argument constructor was used.
            if (handler != null)
            {
                // Invoke embedded method and get back a target
                target = handler(browseFileServers);
            }

            // Return new target
            return target;
        }

        /// <summary>
        /// Show the display text.
        /// </summary>
        /// <returns>String that is displayed for this item in the drop down list</returns>
        public override string ToString()
        {
            // Return display text
            return text;
        }
        #endregion Public methods
    }
}
