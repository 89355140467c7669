namespace Elvizo.IXNEDEX.Flows.FlowAccess
{
	/// <summary> 
	/// Modify access flow access mode.
	/// </summary>
	public class ModifyAccess : AbstractFlowAccessMode
	{
		/// <summary>
		/// Construction.
		/// </summary>
		public ModifyAccess()
		{
			// This grants only Modify (0x2); Write is not included.
			AddPermissions(FlowPermissions.Modify);
		}
	}
}
