namespace Elvizo.IXNEDEX.Flows.FlowEvents.Framework
{
	/// <summary>
	/// Flow event fired handler.
	/// </summary>
	public delegate void FlowEventFiredHandler(IFlowEvent flowEvent);
}
