namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context
{
    using System;
    using System.Windows.Forms;

    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

    /// <summary>
    /// Provides a dialog for editing tasks and rules.
    /// </summary>
    public class CommonEditorDialogImpl : ICommonEditorDialog, IDisposable
    {
        /// <summary>
        /// Occurs when the user has clicked on a dialog button.
        /// </summary>
        public event CommonEditorEventHandler ButtonClicked;

        /// <summary>
        /// Owned by this wrapper: Dispose disposes it, and the constructor subscribes to its
        /// ButtonClicked event for the wrapper's lifetime.
        /// </summary>
        private readonly Elvizo.ESDCommonUI.CommonEditorDialog editorDialog;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonEditorDialogImpl"/> class.
        /// </summary>
        /// <param name="editorDialog">Editor dialog.</param>
        public CommonEditorDialogImpl(Elvizo.ESDCommonUI.CommonEditorDialog editorDialog)
        {
            this.editorDialog = editorDialog;
            // Subscribed once here and never removed; the handler forwards clicks only while a
            // plug-in listens to ButtonClicked.
            this.editorDialog.ButtonClicked += this.editorDialog_ButtonClicked;
        }

        #region ICommonEditorDialog Members

        /// <summary>
        /// Displays the dialog modally to the user.
        /// </summary>
        /// <returns>
        /// Returns the result of the dialog.
        /// </returns>
        public EditorResult ShowDialog()
        {
            this.editorDialog.ShowDialog();
            // Converted by name, so every value of the UI dialog's result must exist with the same
            // name in EditorResult or Enum.Parse throws ArgumentException.
            return (EditorResult)Enum.Parse(typeof(EditorResult), this.editorDialog.Result.ToString());
        }

        /// <summary>
        /// Displays the dialog, as a modal dialog, with the specified owner.
        /// </summary>
        /// <param name="owner">Any object that implements <see cref="T:System.Windows.Forms.IWin32Window"/> that represents the top-level window that will own the modal dialog.</param>
        /// <returns>
        /// Returns the result of the dialog.
        /// </returns>
        public EditorResult ShowDialog(IWin32Window owner)
        {
            this.editorDialog.ShowDialog(owner);
            return (EditorResult)Enum.Parse(typeof(EditorResult), this.editorDialog.Result.ToString());
        }

        /// <summary>
        /// Adds a button to the dialog before the predefined button at the specified position.
        /// </summary>
        /// <param name="button">Button to add.</param>
        /// <param name="position">Position of the button; position is limited to being before the OK or Cancel buttons.</param>
        public void AddUserButton(Button button, int position)
        {
            this.editorDialog.AddUserButton(button, position);
        }

        /// <summary>
        /// Removes a user button from the dialog.
        /// </summary>
        /// <param name="button">User button to remove.</param>
        public void RemoveUserButton(Button button)
        {
            this.editorDialog.RemoveUserButton(button);
        }

        /// <summary>
        /// Closes the dialog
        /// </summary>
        public void CloseDialog()
        {
            this.editorDialog.Close();
        }

        /// <summary>
        /// Sets a user AcceptButton. If the AcceptButton is a user button, only that user button will fire the event for
        /// that button. If the AcceptButton is a predefined button, behavior will be as a predefined button.
        /// </summary>
        /// <param name="button">User button to set.</param>
        public void SetUserAcceptButton(Button button)
        {
            this.editorDialog.SetUserAcceptButton(button);
        }

        /// <summary>
        /// Disposes of the Form
        /// </summary>
        public void Dispose()
        {
            this.editorDialog.Dispose();
        }

        /// <summary>
        /// Gets or sets the Title of the Dialog
        /// </summary>
        public string Text
        {
            get
            {
                return this.editorDialog.Text;
            }

            set
            {
                this.editorDialog.Text = value;
            }
        }

        /// <summary>
        /// Gets the result of the dialog.
        /// </summary>
        public EditorResult Result
        {
            get
            {
                // Reads the result by name each time, so it reflects the last button that closed
                // the dialog and fails the same way as ShowDialog on unmatched names.
                return (EditorResult)Enum.Parse(typeof(EditorResult), this.editorDialog.Result.ToString());
            }
        }

        private void editorDialog_ButtonClicked(object sender, Elvizo.ESDCommonUI.CommonEditorEventArg e)
        {
            // With no subscriber the UI event's Cancel is left as the dialog set it.
            if (this.ButtonClicked != null)
            {
                // Both the cancel flag and the button name are copied into the SDK event; the
                // button must have a same-named EditorResult value.
                CommonEditorEventArg args = new CommonEditorEventArg(e.Cancel, (EditorResult)Enum.Parse(typeof(EditorResult), e.ButtonClicked.ToString()));
                ButtonClicked(sender, args);
                // Copying Cancel back lets a plug-in handler veto the click in the underlying
                // dialog.
                e.Cancel = args.Cancel;
            }
        }

        #endregion

        /// <summary>
        /// Allows a user to be able to resize the dialog without having to wait for the client to be painted.
        /// </summary>
        public void HandleClientResizing()
        {
            this.editorDialog.HandleClientResizing();
        }

        /// <summary>
        /// Enables or disables the button specified
        /// </summary>
        /// <param name="button">Button to enable or disable</param>
        /// <param name="enabled">True to enable, false to disable</param>
        public void EnableButton(EditorButtons button, bool enabled)
        {
            // Maps the SDK button to the UI button by name; an SDK value with no matching UI name
            // makes Enum.Parse throw.
            Elvizo.ESDCommonUI.EditorButtons buttonType = (Elvizo.ESDCommonUI.EditorButtons)Enum.Parse(typeof(Elvizo.ESDCommonUI.EditorButtons), button.ToString());
            this.editorDialog.EnableButton(buttonType, enabled);
        }
    }    
}
