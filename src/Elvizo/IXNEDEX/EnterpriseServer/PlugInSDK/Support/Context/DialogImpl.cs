/*
 * Adapts the plug-in SDK's dialog calls onto a message-box type and an editor-dialog factory
 * supplied at construction. SDK enum values are converted to the UI enums by member name, using
 * ToString then Enum.Parse, and results come back the same way. Every SDK member therefore needs a
 * same-named counterpart, or Enum.Parse throws ArgumentException. Each editor dialog from the
 * factory is wrapped in CommonEditorDialogImpl, so callers only ever see ICommonEditorDialog.
 */
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using System;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context
{
    internal class DialogImpl : IDialog
    {

        /// <summary>
        /// Set once in the constructor and shared by every CreateEditorDialog overload.
        /// </summary>
        private readonly Elvizo.ESDCommonUI.CommonEditorDialogFactory commonEditorDialogFactory;

        /// <summary>
        /// There is no null check here, so a null factory only fails later, with a
        /// NullReferenceException on the first CreateEditorDialog call.
        /// </summary>
        internal DialogImpl(Elvizo.ESDCommonUI.CommonEditorDialogFactory commonEditorDialogFactory)
        {
            this.commonEditorDialogFactory = commonEditorDialogFactory;
        }
        #region IContext_Dialog Members

        /// <summary>
        /// The caption defaults to Application.ProductName, the product name of the running Windows
        /// Forms application.
        /// </summary>
        public MessageResult ShowMessageBox(string msg)
        {
            string result = CM.MessageBox.Show(msg, Application.ProductName).ToString();
            // The result is mapped back by its member name. For example, a result whose name is
            // "Yes" becomes the MessageResult member named Yes, and a name with no match throws
            // ArgumentException.
            return (MessageResult)Enum.Parse(typeof(MessageResult), result);
        }

        public MessageResult ShowMessageBox(string msg, string caption)
        {
            string result = CM.MessageBox.Show(msg, caption).ToString();
            return (MessageResult)Enum.Parse(typeof(MessageResult), result);
        }

        public MessageResult ShowMessageBox(string msg, string caption, MessageButtons buttons)
        {
            // Enum.Parse matches names case-sensitively here, so the SDK and UI button enums must
            // spell their members identically.
            CM.MessageButtons cmButtons = (CM.MessageButtons)Enum.Parse(typeof(CM.MessageButtons), buttons.ToString());

            string result = CM.MessageBox.Show(msg, caption, cmButtons).ToString();
            return (MessageResult)Enum.Parse(typeof(MessageResult), result);
        }

        public MessageResult ShowMessageBox(string msg, string caption, MessageButtons buttons, MessageIcon icon)
        {
            CM.MessageButtons cmButtons = (CM.MessageButtons)Enum.Parse(typeof(CM.MessageButtons), buttons.ToString());
            // The icon goes through the same name-based conversion as the buttons, with the same
            // failure on unmatched names.
            CM.MessageIcon cmIcon = (CM.MessageIcon)Enum.Parse(typeof(CM.MessageIcon), icon.ToString());

            string result = CM.MessageBox.Show(msg, caption, cmButtons, cmIcon).ToString();
            return (MessageResult)Enum.Parse(typeof(MessageResult), result);
        }

        public MessageResult ShowMessageBox(string msg, string caption, MessageButtons buttons, MessageIcon icon, MessageDefaultButton defaultbutton)
        {
            CM.MessageButtons cmButtons = (CM.MessageButtons)Enum.Parse(typeof(CM.MessageButtons), buttons.ToString());
            CM.MessageIcon cmIcon = (CM.MessageIcon)Enum.Parse(typeof(CM.MessageIcon), icon.ToString());
            // The default button is converted by name like the other arguments before all of them
            // are forwarded together.
            CM.MessageDefaultButton cmDefaultButton = (CM.MessageDefaultButton)Enum.Parse(typeof(CM.MessageDefaultButton), defaultbutton.ToString());

            string result = CM.MessageBox.Show(msg, caption, cmButtons, cmIcon, cmDefaultButton).ToString();
            return (MessageResult)Enum.Parse(typeof(MessageResult), result);
        }

        public MessageResult ShowError(string msg, System.Exception exception)
        {
            // The exception is passed on unchanged, and only the returned result is converted by
            // name.
            string result = CM.MessageBox.ShowError(msg, exception).ToString();
            return (MessageResult)Enum.Parse(typeof(MessageResult), result);
        }

        public ICommonEditorDialog CreateEditorDialog(Control control)
        {
            // The factory's dialog is wrapped so that plug-ins work with the SDK interface and not
            // the UI class.
            return new CommonEditorDialogImpl(commonEditorDialogFactory.CreateCommonEditorDialog(control));
        }

        public ICommonEditorDialog CreateEditorDialog(Control control, string caption)
        {
            return new CommonEditorDialogImpl(commonEditorDialogFactory.CreateCommonEditorDialog(control, caption));
        }

        public ICommonEditorDialog CreateEditorDialog(Control control, string caption, FormBorderStyle borderStyle)
        {
            // The border style is set on the created dialog before wrapping, because the factory
            // call used here accepts only the control and caption.
            Elvizo.ESDCommonUI.CommonEditorDialog commonEditorDialog = commonEditorDialogFactory.CreateCommonEditorDialog(control, caption);
            commonEditorDialog.FormBorderStyle = borderStyle;
            return new CommonEditorDialogImpl(commonEditorDialog);
        }

        public ICommonEditorDialog CreateEditorDialog(Control control, string caption, EditorButtons buttons)
        {
            // The SDK button set is converted by name to the UI enum before the factory call.
            Elvizo.ESDCommonUI.EditorButtons editorButtons = (Elvizo.ESDCommonUI.EditorButtons)Enum.Parse(typeof(Elvizo.ESDCommonUI.EditorButtons), buttons.ToString());
            return new CommonEditorDialogImpl(commonEditorDialogFactory.CreateCommonEditorDialog(control, caption, editorButtons));
        }

        public ICommonEditorDialog CreateEditorDialog(Control control, string caption, EditorButtons buttons, EditorButton acceptButton)
        {
            Elvizo.ESDCommonUI.EditorButtons editorButtons = (Elvizo.ESDCommonUI.EditorButtons)Enum.Parse(typeof(Elvizo.ESDCommonUI.EditorButtons), buttons.ToString());
            Elvizo.ESDCommonUI.EditorButton editorAcceptButton = (Elvizo.ESDCommonUI.EditorButton)Enum.Parse(typeof(Elvizo.ESDCommonUI.EditorButton), acceptButton.ToString());
            return new CommonEditorDialogImpl(commonEditorDialogFactory.CreateCommonEditorDialog(control, caption, editorButtons));
        }

        public ICommonEditorDialog CreateEditorDialog(Control control, string caption, EditorButtons buttons, EditorButton acceptButton, EditorButton cancelButton)
        {
            Elvizo.ESDCommonUI.EditorButtons editorButtons = (Elvizo.ESDCommonUI.EditorButtons)Enum.Parse(typeof(Elvizo.ESDCommonUI.EditorButtons), buttons.ToString());
            Elvizo.ESDCommonUI.EditorButton editorAcceptButton = (Elvizo.ESDCommonUI.EditorButton)Enum.Parse(typeof(Elvizo.ESDCommonUI.EditorButton), acceptButton.ToString());
            Elvizo.ESDCommonUI.EditorButton editorCancelButton = (Elvizo.ESDCommonUI.EditorButton)Enum.Parse(typeof(Elvizo.ESDCommonUI.EditorButton), cancelButton.ToString());
            // The button set, accept button and cancel button are all forwarded to the factory.
            return new CommonEditorDialogImpl(commonEditorDialogFactory.CreateCommonEditorDialog(control, caption, editorButtons, editorAcceptButton, editorCancelButton));
        }

        #endregion
    }
}
