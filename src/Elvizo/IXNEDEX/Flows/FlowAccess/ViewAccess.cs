namespace Elvizo.IXNEDEX.Flows.FlowAccess
{
	/// <summary>
	/// View flow access mode. Read-only. 
	/// </summary>
	public class ViewAccess : AbstractFlowAccessMode
	{
		/// <summary>
		/// Construction.
		/// </summary>
		public ViewAccess()
		{		
		}
	}
}
