/*
 * Declares one call that builds a label string, starting from a given default label.
 */
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
	public interface IDynamicLabelBuilder
	{
		string Create(string defaultLabel);
	}
}
