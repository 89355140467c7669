/*
 * Declares a non-generic dictionary that also exposes three retrievers (activity descriptors,
 * stage items, view archives), a Load call, and a Get lookup that returns an ActivityInfo for a
 * name.
 */
using System.Collections;

using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Common.Applications.Console;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
	public interface IActivityInfoMap: IDictionary
	{
		IActivityDescriptorRetriever ActivityDescriptorRetriever
		{
			get;
		}
		IStageItemRetriever StageItemRetriever
		{
			get;
		}
		IViewArchiveRetriever ViewArchiveRetriever
		{
			get;
		}
		void Load();
		ActivityInfo Get(string name);
	}
}
