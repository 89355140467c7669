using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
	public interface IActivityFactory
	{
		/// <summary>
		/// Creates a new activity from its type name; the other overload rebuilds one from a stored
		/// definition.
		/// </summary>
		Activity Create(string name);
		
		/// <summary>
		/// This will return an activity given the ActivityDefinition
		/// </summary>
		/// <param name="activityDefinition"></param>
		Activity Create(ActivityDefinition activityDefinition);
	}
}
