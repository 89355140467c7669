using Elvizo.IXNEDEX.ApplicationShell.Events;

namespace  Elvizo.IXNEDEX.Common.Applications.Analysis.Manager
{
	/// <summary>
	/// This service event is fired when the flow id or flow type of the console
	/// has changed, either because the flow type of the current flow has changed,
	/// or because a new flow has been loaded into the console.
	/// </summary>
	public class FlowIDOrTypeChangedEvent : AbstractEvent
	{
		/// <summary>
		/// Both values are set only by the constructor, so the event cannot change after it is
		/// published.
		/// </summary>
		private bool isJob;

		/// <summary>Identifies whether the flow is a job or not</summary>
		public bool IsJob
		{
			get{ return isJob; }
		}

		private string flowID;

		/// <summary>
		/// This is the new flow id that's being loaded / shown on the console
		/// </summary>
		public string FlowID
		{
			get{ return flowID; }
		}

		/// <summary>
		/// This constructor is used to tell the analysis tools that
		/// the console has a new collector file opened (or none at all).
		/// </summary>
		public FlowIDOrTypeChangedEvent(string flowID,bool isJob)
		{
			this.flowID = flowID;
			this.isJob = isJob;
		}
	}
}
