using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
	public interface IActivityMetadataFactory
	{
		/// <summary>
		/// Metadata can be built either by activity name or from a stored definition.
		/// </summary>
		ActivityMetadata Create(string name);
		
		/// <summary>
		/// This will return activity metadata given the ActivityDefinition
		/// </summary>
		/// <param name="activityDefinition"></param>
		ActivityMetadata Create(ActivityDefinition activityDefinition);
	}
}
