using System.Windows.Forms;

namespace Elvizo.IXNEDEX.ApplicationShell.Events.WindowEvents
{
	/// <summary>
	/// Fired when a window of the shell's work area is about to close; a handler may veto it.
	/// </summary>
	public class ActiveViewClosingEvent : AbstractCancellableEvent
	{
		public ActiveViewClosingEvent(Form form)
		{
			Form = form;
		}

		public Form Form { get; private set; }
	}
}
