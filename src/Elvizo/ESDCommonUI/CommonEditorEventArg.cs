#region Using directives

using System;

#endregion

namespace Elvizo.ESDCommonUI
{
    /// <summary>
    /// Provides information about a CommonEditorDialog ButtonClicked event.
    /// </summary>
	public class CommonEditorEventArg : EventArgs
	{
        /// <summary>
        /// The dialog always raises ButtonClicked with this false. A handler sets it true to veto
        /// the close, and the dialog then resets its result to Cancel or None.
        /// </summary>
        private bool cancel;
        private EditorResult buttonClicked;
        
        /// <summary>
        /// The cancel state of the ButtonClicked event. Set to true to keep the CommonEditorDialog open, false to allow it to exit.
        /// </summary>
        public bool Cancel
        {
            get { return this.cancel; }
            set { this.cancel = value; }
        }

        /// <summary>
        /// The EditorResult representing the button that was clicked.
        /// </summary>
        public EditorResult ButtonClicked
        {
            get { return this.buttonClicked; }
            set { this.buttonClicked = value; }
        }
        
        /// <summary>
        /// Constructs a new instance of CommonEditorEventArg class
        /// </summary>
        public CommonEditorEventArg(bool Cancel, EditorResult ButtonClicked)
        {
            this.cancel = Cancel;
            this.buttonClicked = ButtonClicked;
        }
	}
}
