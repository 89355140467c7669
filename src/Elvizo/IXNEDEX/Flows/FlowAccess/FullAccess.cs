namespace Elvizo.IXNEDEX.Flows.FlowAccess
{
	/// <summary>
	/// Full access flow access mode. Allows all access. 
	/// </summary>
	public class FullAccess : AbstractFlowAccessMode
	{
		/// <summary>
		/// Construction. 
		/// </summary>
		public FullAccess()
		{
			// These add up to 0xF, every defined flag, so any non-empty request is allowed.
			AddPermissions(FlowPermissions.ChangeFlowType);		
			AddPermissions(FlowPermissions.Expose);
			AddPermissions(FlowPermissions.Modify);
			AddPermissions(FlowPermissions.Write);
		}	
	}
}
