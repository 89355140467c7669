/*
 * Declares conversion both ways between a ProcessFlow and a ProcessFlowDefinition; each call is
 * given both objects and returns nothing.
 */
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.ProcessFlows.Conversion.Converters
{
	public interface IProcessFlowConverter
	{
		void ConvertToDefinition(ProcessFlow processFlow, ProcessFlowDefinition definition);
		void ConvertToProcessFlow(ProcessFlow processFlow, ProcessFlowDefinition definition);
	}
}
