/*
 * Declares a process flow object with incoming and outgoing transitions, plus settable XOR or AND
 * join and split types.
 */
using Elvizo.IXNEDEX.ProcessFlows.Activities;

namespace Elvizo.IXNEDEX.ProcessFlows
{
	public interface IProcessFlowNode: IProcessFlowObject
	{
		InputTransitions InputTransitions
		{
			get;
		}

		OutputTransitions OutputTransitions
		{
			get;
		}

		BranchType JoinType
		{
			get;
			set;
		}

		BranchType SplitType
		{
			get;
			set;
		}
	}
}
