/*
 * Lists the two branch kinds, XOR and AND, that process flow nodes use for their join and split
 * types.
 */
namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
	public enum BranchType
	{
		XOR,
		AND
	}
}
