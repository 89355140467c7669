/*
 * Declares an indexed, enumerable collection of process flow objects. It supports add, remove and
 * contains, lookup by ID or by name, and a settable flow event mediator. It can regenerate every
 * ID at once, and it exposes a list of all objects and a list of the link transitions.
 */
using System.Collections;
using System.Collections.Generic;

using Elvizo.IXNEDEX.Flows.FlowEvents.Framework;

namespace Elvizo.IXNEDEX.ProcessFlows
{
    public interface IProcessFlowStructure: IEnumerable<IProcessFlowObject>, IEnumerable
	{
		int Count
		{
			get; 
		}
		IProcessFlowObject this[int index]
		{
			get;
		}
		void Add(IProcessFlowObject processFlowObject);
		bool Contains(IProcessFlowObject processFlowObject);
		void Remove(IProcessFlowObject processFlowObject);
		IProcessFlowObject FindByID(string id);
		IProcessFlowObject FindByName(string label);
        IFlowEventMediator FlowEventMediator
        {
            get;
            set;
        }
		void RegenerateAllIDs();
		List<IProcessFlowObject> Objects
		{
			get;
		}
		IList<IProcessFlowLink> Transitions
		{
			get;
		}
	}
}
