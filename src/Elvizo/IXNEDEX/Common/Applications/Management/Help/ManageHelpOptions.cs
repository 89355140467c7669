using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.Common.Applications.Management.Properties;

namespace Elvizo.IXNEDEX.Common.Applications.Management.Help
{
    /// <summary>
    /// Shows the help options in a common editor dialog and saves them when confirmed.
    /// </summary>
	public class ManageHelpOptions
    {
        readonly CommonEditorDialogFactory CommonEditorDialogFactory;
        CommonEditorDialog OptionEditor;

        #region Public Methods

        /// <summary>
        /// Creates and initializes the <see cref="ManageHelpOptions"/> object.
        /// </summary>
        public ManageHelpOptions(CommonEditorDialogFactory editorDialogFactory)
        {
            CommonEditorDialogFactory = editorDialogFactory;
        }

        /// <summary>
        /// Shows the help options.
        /// </summary>
        public void ShowOptions(ManageHelpSettingsControl control)
        {
            // Loading before the dialog is created means the editor shows the current settings
            // rather than the control's defaults.
            control.LoadOptions();
            this.OptionEditor = CommonEditorDialogFactory.CreateCommonEditorDialog(control,
                Resources.ManageHelpOptions, EditorButtons.OK | EditorButtons.Cancel);
            // Changes are saved only on OK; cancelling or closing the dialog leaves the stored
            // settings as they were, although the control may still hold the edits.
            if (this.OptionEditor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                control.SaveOptions();
            }
        }

        #endregion
    }
}
