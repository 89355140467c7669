/*
 * Declares creating transition metadata either without arguments or for a given transition ID.
 */
namespace Elvizo.IXNEDEX.ProcessFlows.Transitions
{
	public interface ITransitionMetadataFactory
	{
		TransitionMetadata	Create();
		TransitionMetadata	Create(string transitionID);
	}
}
