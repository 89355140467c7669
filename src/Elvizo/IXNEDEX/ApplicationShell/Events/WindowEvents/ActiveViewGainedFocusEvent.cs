using System.Windows.Forms;

namespace Elvizo.IXNEDEX.ApplicationShell.Events.WindowEvents
{
	/// <summary>
	/// Fired when a window of the shell's work area gained the focus.
	/// </summary>
	public class ActiveViewGainedFocusEvent : AbstractEvent
	{
		public ActiveViewGainedFocusEvent(Form form)
		{
			Form = form;
		}

		public Form Form { get; private set; }
	}
}
