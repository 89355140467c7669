/*
 * Creates dialogs that all share the help manager given once to the factory, so callers need not
 * pass it each time. Each overload forwards to the matching CommonEditorDialog constructor, and
 * the overload taking only button flags lets the dialog derive its accept and cancel buttons from
 * them.
 */
using Elvizo.IXNEDEX.Managers.Help;

namespace Elvizo.ESDCommonUI
{
    public class CommonEditorDialogFactory
    {
        /// <summary>
        /// May be null, in which case each dialog decides its Help button from the flags alone.
        /// </summary>
        private readonly HelpManager helpManager;

        public CommonEditorDialogFactory(HelpManager helpManager)
        {
            this.helpManager = helpManager;
        }

        public CommonEditorDialog CreateCommonEditorDialog(System.Windows.Forms.Control Control)
        {
            return new CommonEditorDialog(this.helpManager, Control);
        }

        public CommonEditorDialog CreateCommonEditorDialog(System.Windows.Forms.Control Control, string Title)
        {
            return new CommonEditorDialog(this.helpManager, Control, Title);
        }

        public CommonEditorDialog CreateCommonEditorDialog(System.Windows.Forms.Control Control, string Title, EditorButtons Buttons)
        {
            return new CommonEditorDialog(this.helpManager, Control, Title, Buttons);
        }

        public CommonEditorDialog CreateCommonEditorDialog(System.Windows.Forms.Control Control, string Title, EditorButtons Buttons, EditorButton AcceptButton, EditorButton CancelButton)
        {
            return new CommonEditorDialog(this.helpManager, Control, Title, Buttons, AcceptButton, CancelButton);
        }
    }
}
