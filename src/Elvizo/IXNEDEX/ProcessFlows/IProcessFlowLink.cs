/*
 * Declares a process flow object that links a source activity to a target activity, with both ends
 * settable.
 */
using System.Diagnostics;

using Elvizo.IXNEDEX.ProcessFlows.Activities;

namespace Elvizo.IXNEDEX.ProcessFlows
{
	public interface IProcessFlowLink: IProcessFlowObject
	{
		Activity FromActivity
		{
			get; 
			set;
		}

		Activity ToActivity
		{
			get;
			set;
		}

	}
}
