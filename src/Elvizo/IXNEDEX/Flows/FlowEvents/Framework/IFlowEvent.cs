namespace Elvizo.IXNEDEX.Flows.FlowEvents.Framework
{
	/// <summary>
	/// Marker of the events that travel on a flow's event mediator.
	/// </summary>
	public interface IFlowEvent
	{
	}
}
