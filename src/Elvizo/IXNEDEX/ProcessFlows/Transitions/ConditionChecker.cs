/*
 * Declares a callback with no parameters that answers a condition with true or false.
 */
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.ProcessFlows.Transitions
{
	public delegate bool ConditionChecker();
}
