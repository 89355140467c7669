/*
 * Declares a transition condition, which exposes only a read-only label.
 */
namespace Elvizo.IXNEDEX.ProcessFlows.Transitions.Conditions
{
	public interface ITransitionCondition
	{
		string Label
		{
			get;
		}
	}
}
