using System.Windows.Forms;

namespace Elvizo.IXNEDEX.ApplicationShell.Events.WindowEvents
{
	/// <summary>
	/// Fired when a window of the shell's work area lost the focus.
	/// </summary>
	public class ActiveViewLostFocusEvent : AbstractEvent
	{
		public ActiveViewLostFocusEvent(Form form)
		{
			Form = form;
		}

		public Form Form { get; private set; }
	}
}
