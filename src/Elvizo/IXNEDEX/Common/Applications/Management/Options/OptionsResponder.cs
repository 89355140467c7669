/*
 * Tools menu responder that shows the advanced, execution and run-service settings as one options
 * control, in a dialog with the title given at construction.
 */
using System.Windows.Forms;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Tools;

namespace Elvizo.IXNEDEX.Common.Applications.Management.Options
{
    /// <summary>
    /// Tools › Options: the option pages in the editor dialog, loaded from the settings and saved on OK.
    /// </summary>
    public class OptionsResponder : NullToolResponder
    {
        private readonly CommonEditorDialogFactory editorDialogFactory;
        private readonly string title;

        public OptionsResponder(CommonEditorDialogFactory editorDialogFactory, string title)
        {
            this.editorDialogFactory = editorDialogFactory;
            this.title = title;
        }

        public override void OnClick(object sender)
        {
            var options = new ApplicationOptionsControl(new AdvancedSettingsControl(), new ExecutionSettingsControl(), new RunServiceSettingsControl());
            // Loaded before the dialog opens, so the pages show the stored values.
            options.LoadOptions();
            using (CommonEditorDialog dialog = editorDialogFactory.CreateCommonEditorDialog(options, title, EditorButtons.OKCancel))
            {
                // Only OK saves. Cancel or closing leaves the stored settings untouched, and the
                // next click builds a new control, so unsaved edits are dropped.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    options.SaveOptions();
                }
            }
        }
    }
}
