using System.Windows.Forms;

namespace Elvizo.IXNEDEX.ApplicationShell.Events.WindowEvents
{
	/// <summary>
	/// Fired when a window of the shell's work area is losing the focus.
	/// </summary>
	public class ActiveViewLosingFocusEvent : AbstractEvent
	{
		public ActiveViewLosingFocusEvent(Form form)
		{
			Form = form;
		}

		public Form Form { get; private set; }
	}
}
