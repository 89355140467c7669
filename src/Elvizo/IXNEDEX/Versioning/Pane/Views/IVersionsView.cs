/*
 * Contract for the versions pane view: message boxes, error display and a settable cursor.
 */
using Elvizo.IXNEDEX.CM;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Controls.Wpf;
using Elvizo.IXNEDEX.Versioning.Pane.Presenters;
using System;
using System.Windows.Input;

namespace Elvizo.IXNEDEX.Versioning.Pane.Views
{
    public interface IVersionsView : IView<IVersionsPresenter>
    {
        MessageResult ShowMessageBox(string text, string caption, MessageButtons buttons, MessageIcon icon);
        MessageResult ShowMessageBox(string text, string caption, MessageButtons buttons, MessageIcon icon, MessageDefaultButton defaultButton);
        MessageResult ShowError(string text, Exception exc);


        /// <summary>
        /// Lets the presenter switch the pane cursor, for example while a long operation runs.
        /// </summary>
        Cursor Cursor { get; set; }
    }
}
