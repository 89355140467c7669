using System;

namespace Elvizo.IXNEDEX.Flows.FlowEvents.Framework
{
	/// <summary>
	/// Flow event subscription interface. 
	/// </summary>
	public interface IFlowEventSubscription
	{
		/// <summary>
		/// This is the exact runtime type that the mediator matches fired events against.
		/// </summary>
		Type EventType { get; }

		FlowEventFiredHandler FlowEventFiredHandler { get; }
	}
}
