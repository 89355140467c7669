/*
 * Declares the base of every process flow object: a read-only ID that can be regenerated, a
 * removal hook that returns a list of objects, and a settable flow event mediator.
 */
using System.Collections.Generic;

using Elvizo.IXNEDEX.Flows.FlowEvents.Framework;

namespace Elvizo.IXNEDEX.ProcessFlows
{
	public interface IProcessFlowObject
	{
		string ID
		{
			get;
		}
		void RegenerateID();
		List<IProcessFlowObject> BeingRemoved();

        IFlowEventMediator FlowEventMediator
        {
            get;
            set;
        }
	}
}
