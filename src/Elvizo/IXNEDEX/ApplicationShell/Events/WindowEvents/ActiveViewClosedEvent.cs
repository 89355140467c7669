using System.Windows.Forms;

namespace Elvizo.IXNEDEX.ApplicationShell.Events.WindowEvents
{
	/// <summary>
	/// Fired when a window of the shell's work area closed.
	/// </summary>
	public class ActiveViewClosedEvent : AbstractEvent
	{
		public ActiveViewClosedEvent(Form form)
		{
			Form = form;
		}

		public Form Form { get; private set; }
	}
}
