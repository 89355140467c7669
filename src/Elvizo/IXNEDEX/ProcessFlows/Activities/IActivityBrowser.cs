/*
 * Declares one call that returns the activities upstream of an activity, as a list.
 */
using System.Collections.Generic;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
	public interface IActivityBrowser
	{
		List<Activity> BrowseUpstreamActivities();
	}
}
