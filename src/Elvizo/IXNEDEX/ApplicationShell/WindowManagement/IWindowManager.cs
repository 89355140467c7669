/*
 * Contract for managing forms under a parent form: showing them, focus, activation and closing
 * callbacks, and a help-settings check. Only OnWindowClosing returns a value.
 */
using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell.Tools;

namespace Elvizo.IXNEDEX.ApplicationShell.WindowManagement
{
	/// <summary>
	/// Summary description for IWindowManager.
	/// </summary>
    public interface IWindowManager
    {
        Form ParentForm { get; set; }
        void ShowWindow(Form form);
        void OnGainedFocus(Form form);
        void OnLosingFocus(Form form);
        void OnLostFocus(Form form);
        bool OnWindowClosing(Form form);
        void OnWindowActive(Form form);
        void OnWindowClosed(Form form);
        void CheckHelpSettings();
    }
}
