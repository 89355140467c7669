/*
 * Tools menu responder that, on each click, builds a fresh help-settings control and hands it to
 * ManageHelpOptions, which shows it through the dialog factory given at construction; other tool
 * events keep NullToolResponder's handling.
 */
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Tools;

namespace Elvizo.IXNEDEX.Common.Applications.Management.Help
{
    /// <summary>
    /// Tools › Help options: the choice of web or local help.
    /// </summary>
    public class HelpOptionsResponder : NullToolResponder
    {
        private readonly CommonEditorDialogFactory editorDialogFactory;

        public HelpOptionsResponder(CommonEditorDialogFactory editorDialogFactory)
        {
            this.editorDialogFactory = editorDialogFactory;
        }

        public override void OnClick(object sender)
        {
            new ManageHelpOptions(editorDialogFactory).ShowOptions(new ManageHelpSettingsControl());
        }
    }
}
