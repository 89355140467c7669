/*
 * Event carrying a tool key; the analysis tool controller opens that tool's tab, creating it first
 * if absent.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

namespace Elvizo.IXNEDEX.Common.Applications.Analysis.Manager
{
	public class ShowExternalToolEvent : AbstractEvent
	{
		private string externalToolKey;
		/// <summary>
		/// The controller's handler passes this key to both CreateExternalTool and
		/// OpenExternalTool.
		/// </summary>
		public string ToolKey
		{
			get
			{
				return externalToolKey;
			}
		}

		public ShowExternalToolEvent(string externalToolKey)
		{
			this.externalToolKey = externalToolKey;
		}
	}
}
