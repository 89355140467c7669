using System;

namespace Elvizo.IXNEDEX.Flows.FlowAccess
{
	/// <summary>
	/// Flow permissions bitfield.
	/// </summary>
	[Flags]
	public enum FlowPermissions
	{
		/// <summary> 
		/// Write permission. 
		/// </summary>
		Write = 0x0001,

		/// <summary>
		/// Modify permission. 
		/// </summary>
		Modify = 0x0002,

		/// <summary>
		/// Expose permission. 
		/// </summary>
		Expose = 0x0004,

		/// <summary>
		/// ChangeFlowType permission. 
		/// </summary>
		ChangeFlowType = 0x0008
	}
}
