namespace Elvizo.IXNEDEX.Flows.FlowAccess
{
	/// <summary> 
	/// Expose flow access mode. 
	/// </summary>
	public class ExposeAccess : AbstractFlowAccessMode
	{
		/// <summary>
		/// Construction. 
		/// </summary>
		public ExposeAccess()
		{
			// This grants only Expose (0x4); Write and Modify are not included.
			AddPermissions(FlowPermissions.Expose);
		}
	}
}
