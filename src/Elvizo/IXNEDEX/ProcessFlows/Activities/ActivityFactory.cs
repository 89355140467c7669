/*
 * Creates Activity nodes from metadata made by an injected metadata factory, giving each new
 * activity the factory's current event mediator.
 */
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
    using System;
	using ApplicationShell.Events;
	using ApplicationShell.Events.Framework;

    public class ActivityFactory : IActivityFactory
    {
        private IActivityMetadataFactory factory;

	    /// <summary>
	    /// Copied into each activity as it is created, so changing it later does not reach
	    /// activities already built.
	    /// </summary>
	    private IEventMediator eventMediator;
	    public IEventMediator EventMediator
	    {
		    get { return eventMediator; }
		    set
		    {
			    eventMediator = value;
		    }
	    }

        public ActivityFactory(IActivityMetadataFactory activityMetadataFactory)
        {
            if (activityMetadataFactory == null)
            {
                throw new ArgumentNullException("activityMetadataFactory");
            }

            factory = activityMetadataFactory;
        }

        public Activity Create(string name)
        {
            var activityMetadata = factory.Create(name);
            
            var activity = new Activity(activityMetadata);
            activity.EventMediator = eventMediator;
            
            return activity;
        }

	    /// <summary>
	    /// Join and split type text is parsed into BranchType while ignoring letter case. Text that
	    /// matches no member makes Enum.Parse throw.
	    /// </summary>
	    public Activity Create( ActivityDefinition activityDefinition )
	    {
			var activityMetadata = factory.Create(activityDefinition);
			
		    var activity = new Activity(activityMetadata)
		    {
			    EventMediator = eventMediator,
			    JoinType = (BranchType) Enum.Parse(typeof (BranchType), activityDefinition.Join.JoinType, true),
			    SplitType = (BranchType) Enum.Parse(typeof(BranchType), activityDefinition.Split.SplitType, true)
		    };

		    // The label is applied through the metadata after construction rather than being
		    // passed to the metadata factory.
		    activity.Metadata.UpdateLabel( activityDefinition.Label);
			return activity;
	    }
    }
}
