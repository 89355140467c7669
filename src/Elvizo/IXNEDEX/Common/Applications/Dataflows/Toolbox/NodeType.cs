/*
 * Lists the kinds of toolbox node; None is the first member, so it is the default value.
 */
namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox
{
	public enum NodeType
	{
		None,
		Stage,
		EmbeddedFlow,
		ProcessList
	}
}
