/*
 * Lists the activities upstream of one activity by following input transitions back to their
 * source activities. The constructor stores that activity, and each BrowseUpstreamActivities call
 * starts a new list that Recurse fills from the transitions present at that moment.
 */
namespace Elvizo.IXNEDEX.ProcessFlows.Activities       
{
    using System;
    using System.Collections.Generic;
    using log4net;

    public class ActivityBrowserImpl : IActivityBrowser
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ActivityBrowserImpl));

        private Activity activity;

        public ActivityBrowserImpl(Activity currentActivity)
        {
			if (currentActivity == null)
			{
				throw new ArgumentNullException("currentActivity");
			}

            activity = currentActivity;

            log.Debug("Constructed");
        }

        /// <summary>
        /// Walks input transitions backwards, depth first, and returns each upstream activity in
        /// the order first found.
        /// </summary>
        public List<Activity> BrowseUpstreamActivities()
        {
            var returnList = new List<Activity>();
            // The starting activity is not added up front. It appears only when a cycle leads back
            // to it.
            Recurse(returnList, activity);
            return returnList;
        }

        private void Recurse(List<Activity> activities, Activity currentActivity)
        {
            foreach (Transitions.Transition inputTransition in currentActivity.InputTransitions)
            {
                if (inputTransition.FromActivity != null)
                {
				    // Duplicates are detected by ID, not by reference.
				    var knownActivity = activities.Find(existingActivity => existingActivity.ID == inputTransition.FromActivity.ID);
                    if (knownActivity == null)
                    {
                        // Adding before recursing marks the activity as visited, so cycles end.
                        // For A fed by B and B fed by A, browsing A yields B, then A, then stops.
                        activities.Add(inputTransition.FromActivity);
                        Recurse(activities, inputTransition.FromActivity);
                    }
                }
            }
        }
    }
}
