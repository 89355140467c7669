/*
 * Event that carries one ITool, fixed at construction; unlike the dock pane events, a null tool is
 * accepted and stored.
 */
using Elvizo.IXNEDEX.ApplicationShell.Tools;

namespace Elvizo.IXNEDEX.ApplicationShell.Events
{
	/// <summary>
	/// Summary description for RefreshToolEvent.
	/// </summary>
	public class RefreshToolEvent : AbstractEvent
	{
		private ITool tool;

		public ITool Tool
		{
			get { return tool; }
		}

		public RefreshToolEvent(ITool tool)
		{
			this.tool = tool;
		}
	}
}
