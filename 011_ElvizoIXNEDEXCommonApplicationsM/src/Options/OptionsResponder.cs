using System.Windows.Forms;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Tools;

namespace Elvizo.IXNEDEX.Common.Applications.Management.Options
{
    /// <summary>
    /// Tools › Options: the option pages in the editor dialog, loaded from the settings and saved on OK.
    /// </summary>
    public class OptionsResponder : IToolResponder
    {
        private readonly CommonEditorDialogFactory editorDialogFactory;
        private readonly string title;

        public OptionsResponder(CommonEditorDialogFactory editorDialogFactory, string title)
        {
            this.editorDialogFactory = editorDialogFactory;
            this.title = title;
        }

        public void OnClick(object sender)
        {
            var options = new ApplicationOptionsControl(new AdvancedSettingsControl(), new ExecutionSettingsControl(), new RunServiceSettingsControl());
            options.LoadOptions();
            using (CommonEditorDialog dialog = editorDialogFactory.CreateCommonEditorDialog(options, title, EditorButtons.OKCancel))
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    options.SaveOptions();
                }
            }
        }

        public void OnDoubleClick(object sender)
        {
        }

        public bool OnBeforeActivate(object sender)
        {
            return false;
        }

        public void OnAfterActivate(object sender)
        {
        }
    }
}
