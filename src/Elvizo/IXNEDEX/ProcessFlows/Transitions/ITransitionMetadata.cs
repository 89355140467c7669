/*
 * Declares transition metadata that pairs a transition model with its view, and has a regenerable
 * ID and a settable label.
 */
namespace Elvizo.IXNEDEX.ProcessFlows.Transitions
{
	public interface ITransitionMetadata
	{
		TransitionModel	TransitionModel
		{
			get;
		}
		TransitionView TransitionView
		{
			get;
		}

		string ID
		{
			get;
		}
		string Label
		{
			get;
			set;
		}

		void RegenerateID();
	}
}
