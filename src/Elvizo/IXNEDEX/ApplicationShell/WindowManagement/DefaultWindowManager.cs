namespace Elvizo.IXNEDEX.ApplicationShell.WindowManagement
{
	/// <summary>
	/// The shell's window manager: shows windows as tabs of the main window's work area and
	/// follows their focus, as AbstractWindowManager does.
	/// </summary>
	public class DefaultWindowManager : AbstractWindowManager
	{
	}
}
