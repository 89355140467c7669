namespace Elvizo.IXNEDEX.Flows.FlowAccess
{
	/// <summary> 
	/// Abstract flow access mode. 
	/// </summary>
	public class AbstractFlowAccessMode : IFlowAccessMode
	{
		/// <summary>
		/// Permission bitfield of this flow access mode. 
		/// </summary>
		protected FlowPermissions permissions;

		/// <summary>
		/// Add permissions to this flow access mode. 
		/// </summary>
		/// <param name="addPermissions">Permissions to add.</param>
		protected void AddPermissions(FlowPermissions addPermissions)
		{
			// OR-ing only adds bits; no permission is ever removed.
			this.permissions |= addPermissions;
		}

		#region IFlowAccessMode Members

		/// <summary>
		/// Checks if the requested permissions are included to the requester's permissions.
		/// </summary>
		/// <param name="requestedPermissions">The requested permissions. 0 is not 
		/// accepted, actual failed because of 0 will be identified in the specific
		/// methods of Flow, not here.</param>
		/// <returns>True of false whether or not requested permissions are 
		/// included to the requester FlowAccessMode's permissions.</returns>
		public bool Allows(FlowPermissions requestedPermissions)
		{
			// An empty request is refused rather than trivially granted, because the mask check
			// below would return true for 0.
			if (requestedPermissions == 0)
			{
				// Not failure in this method, passing this back won't guarantee that call was made to
				// correct method.
				return false;
			}
			// Every requested bit must be held, e.g. permissions Modify|Write (0x3) with a request
			// for Write|Expose (0x5) gives 0x1, which is not 0x5, so false.
			return (this.permissions & requestedPermissions) == requestedPermissions;
		}

		#endregion
	}
}
