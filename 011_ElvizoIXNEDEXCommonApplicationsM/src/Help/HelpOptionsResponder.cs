using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Tools;

namespace Elvizo.IXNEDEX.Common.Applications.Management.Help
{
    /// <summary>
    /// Tools › Help options: the choice of web or local help.
    /// </summary>
    public class HelpOptionsResponder : IToolResponder
    {
        private readonly CommonEditorDialogFactory editorDialogFactory;

        public HelpOptionsResponder(CommonEditorDialogFactory editorDialogFactory)
        {
            this.editorDialogFactory = editorDialogFactory;
        }

        public void OnClick(object sender)
        {
            new ManageHelpOptions(editorDialogFactory).ShowOptions(new ManageHelpSettingsControl());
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
