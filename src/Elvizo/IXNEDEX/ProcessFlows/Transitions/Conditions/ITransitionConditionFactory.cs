/*
 * Declares one call that creates a transition condition from a type string and a condition string.
 */
namespace Elvizo.IXNEDEX.ProcessFlows.Transitions.Conditions
{
	public interface ITransitionConditionFactory
	{
		ITransitionCondition Create(string type, string condition);
	}
}
