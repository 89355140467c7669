namespace Elvizo.IXNEDEX.Flows.FlowAccess
{
	/// <summary>
	/// Flow access mode. Allows or disallows certain methods in Flow Wrappers. 
	/// </summary>
	public interface IFlowAccessMode
	{
		/// <summary>
		/// Checks if the requested permissions are included to the requester's permissions.
		/// </summary>
		/// <param name="requestedPermissions">The requested permissions. 0 is not accepted, actual 
		/// failed because of 0 will be identified in the specific methods of Flow, not here.</param>
		/// <returns>True of false whether or not requested permissions are 
		/// included to the requester FlowAccessMode's permissions</returns>
		bool Allows(FlowPermissions requestedPermissions);
	}
}
