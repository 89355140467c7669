/*
 * Declares what a plug-in can ask the host for: message boxes, error reports and editor dialogs
 * that wrap one of the plug-in's controls. IDialog opens them. ICommonEditorDialog is the dialog
 * it returns, and the plug-in can add buttons to it, enable buttons or close it. Each button click
 * is raised as ButtonClicked with a CommonEditorEventArg, and handlers can set Cancel on it.
 */
using System;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces
{
    /// <summary>
    /// The host's message boxes and editor dialogs, for a plug-in.
    /// </summary>
    public interface IDialog
    {
        /// <summary>
        /// Each further overload adds one more argument: caption, buttons, icon and then default
        /// button.
        /// </summary>
        MessageResult ShowMessageBox(string msg);

        MessageResult ShowMessageBox(string msg, string caption);

        MessageResult ShowMessageBox(string msg, string caption, MessageButtons buttons);

        MessageResult ShowMessageBox(string msg, string caption, MessageButtons buttons, MessageIcon icon);

        MessageResult ShowMessageBox(string msg, string caption, MessageButtons buttons, MessageIcon icon, MessageDefaultButton defaultbutton);

        /// <summary>
        /// Reports an error message together with the exception that caused it.
        /// </summary>
        MessageResult ShowError(string msg, Exception exception);

        /// <summary>
        /// Wraps the plug-in's control in a dialog. The overloads add caption, border style,
        /// buttons, and accept and cancel buttons.
        /// </summary>
        ICommonEditorDialog CreateEditorDialog(Control control);

        ICommonEditorDialog CreateEditorDialog(Control control, string caption);

        ICommonEditorDialog CreateEditorDialog(Control control, string caption, FormBorderStyle borderStyle);

        ICommonEditorDialog CreateEditorDialog(Control control, string caption, EditorButtons buttons);

        ICommonEditorDialog CreateEditorDialog(Control control, string caption, EditorButtons buttons, EditorButton acceptButton);

        ICommonEditorDialog CreateEditorDialog(Control control, string caption, EditorButtons buttons, EditorButton acceptButton, EditorButton cancelButton);
    }

    /// <summary>An editor dialog that shows a plug-in's control.</summary>
    public interface ICommonEditorDialog : IDisposable
    {
        /// <summary>
        /// Handlers receive the clicked button's result and may set Cancel on the argument.
        /// </summary>
        event CommonEditorEventHandler ButtonClicked;

        string Text { get; set; }

        EditorResult Result { get; }

        EditorResult ShowDialog();

        EditorResult ShowDialog(IWin32Window owner);

        /// <summary>
        /// Adds a button of the plug-in's own at the given position, and RemoveUserButton takes it
        /// away again.
        /// </summary>
        void AddUserButton(Button button, int position);

        void RemoveUserButton(Button button);

        void CloseDialog();

        void SetUserAcceptButton(Button button);

        void HandleClientResizing();

        void EnableButton(EditorButtons button, bool enabled);
    }

    public delegate void CommonEditorEventHandler(object sender, CommonEditorEventArg e);

    /// <summary>A click on a button of an editor dialog; Cancel keeps the dialog open.</summary>
    public class CommonEditorEventArg : EventArgs
    {
        public CommonEditorEventArg(bool cancel, EditorResult buttonClicked)
        {
            Cancel = cancel;
            ButtonClicked = buttonClicked;
        }

        public bool Cancel { get; set; }

        /// <summary>
        /// Set only by the constructor, so a handler can change Cancel but not which button was
        /// clicked.
        /// </summary>
        public EditorResult ButtonClicked { get; private set; }
    }
}
