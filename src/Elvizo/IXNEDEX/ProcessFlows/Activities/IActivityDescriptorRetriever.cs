/*
 * Declares one call that returns a list of activity descriptors from the data types namespace.
 */
using System.Collections.Generic;

using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
	public interface IActivityDescriptorRetriever
	{
		List<ActivityDescriptor>	GetActivityDescriptors();
	}
}
