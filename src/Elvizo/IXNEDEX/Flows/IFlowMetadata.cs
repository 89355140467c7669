using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Flows
{
	/// <summary>
	/// Metadata of a flow.
	/// </summary>
	public interface IFlowMetadata
	{
		/// <summary>
		/// The Flow's notifications to the outside world.
		/// </summary>
		NotificationDefinition[] Notifications { get; set;}
		
		/// <summary>
		/// Whether or not the Flow has been exposed.
		/// </summary>
		bool Exposed { get; set;}
		
		/// <summary>
		/// The flow's ID.
		/// </summary>
		string ID { get; set;}
	}
}
