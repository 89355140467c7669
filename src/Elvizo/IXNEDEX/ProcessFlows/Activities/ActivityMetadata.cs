/*
 * Carries the per-node state of one activity in a flow: its ID, label, activity info, and the
 * wrapper model, view and painter built for it. Changing the label through the Label property
 * raises a NodeLabelChangedEvent on the event mediator, while UpdateLabel changes it silently. The
 * flow event mediator is kept in step with the wrapper model whichever of the two is assigned
 * first. RegenerateID gives both this node and its activity variables new IDs.
 */
using System;
using System.ComponentModel;
using log4net;
using Elvizo.IXNEDEX.Common.Applications.Editing.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.Managers.Views;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView;
using Elvizo.IXNEDEX.Flows.FlowEvents.Framework;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
using IPainter = Elvizo.IXNEDEX.Managers.Painters.IPainter;



namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
	public class ActivityMetadata
	{
		#region Private Instance Variables

		private static readonly ILog log = LogManager.GetLogger(typeof(ActivityMetadata));
		private string id = string.Empty;
		private string label = string.Empty;
        private ActivityWrapperModel activityWrapperModel = null;
		private IView activityWrapperView = null;
        private IPainter activityPainter = null;
        protected IEventMediator eventMediator = null;
        
        private ActivityInfo activityInfo = null;

        private IFlowEventMediator flowEventMediator = null;
        
        #endregion
   
        #region Accessors

        /// <summary>
		/// Gets the node ID.
		/// </summary>
		/// <value>
		/// The node ID.
		/// </value>
		public string ID
		{
	        get { return id; }
        }

        /// <summary>
        /// Gets the activity name.
        /// </summary>
        /// <value>
        /// The activity name.
        /// </value>
        public string ActivityName
        {
            // Reads through the activity info, so ActivityInfo must be set before this is used.
            get { return activityInfo.Name; }
        }
        
        public string Label
        {
            get { return label; }
            set { SetLabel(value); }
        }
        
        public ActivityWrapperModel ActivityWrapperModel
        {
            get { return activityWrapperModel; }
            set { SetActivityWrapperModel(value); }
        }

        private void SetActivityWrapperModel(ActivityWrapperModel value)
        {
            // The setter dereferences the new model, so null may not be assigned; a flow mediator
            // set earlier, or null, is copied onto it.
            activityWrapperModel = value;
            activityWrapperModel.FlowEventMediator = flowEventMediator;
        }

        public IView ActivityWrapperView
        {
            get { return activityWrapperView; }
            set { activityWrapperView = value; }
        }

        public IPainter ActivityPainter
        {
            get { return activityPainter; }
            set { activityPainter = value; }
        }

        /// <summary>
        /// Get or set the event mediator
        /// </summary>
        /// <value>IEventMediator</value>
        [Browsable(false)]
        public IEventMediator EventMediator
        {
            get { return this.eventMediator; }
            set { this.eventMediator = value; }
        }

        /// <summary>
        /// Sets the FlowEventMediator.
        /// </summary>
        /// <value>
        /// The FlowEventMediator.
        /// </value>
        public IFlowEventMediator FlowEventMediator
        {
            get { return flowEventMediator; }
            set { SetFlowEventMediator(value); }
        }
        
        private void SetFlowEventMediator(IFlowEventMediator value)
        {
            flowEventMediator = value;
            
            // When no model exists yet, the mediator is only stored and handed over later by
            // SetActivityWrapperModel.
            if (activityWrapperModel != null)
            {
                activityWrapperModel.FlowEventMediator = flowEventMediator;
            }
        }

        public ActivityInfo ActivityInfo
        {
            get { return activityInfo; }
            set { activityInfo = value; }
        }
        #endregion

        /// <summary>
        /// A parameterless instance gets a fresh GUID string as its ID.
        /// </summary>
        public ActivityMetadata() : this(Guid.NewGuid().ToString()) { }

		public ActivityMetadata(string activityID)
		{
			if (activityID == null)
			{
				throw new ArgumentNullException("activityID");
			}

			this.id = activityID;
		}

		public override string ToString()
		{
			// The factory writes this text into its debug log lines.
			return string.Format("id: {0}, label: {1}\nmodel: {2}\nview: {3}\npainter: {4}", id, label, activityWrapperModel, activityWrapperView, activityPainter);
		}

		#region Private Instance Methods

        /// <summary>
        /// No event is fired here, unlike assigning Label.
        /// </summary>
        public void UpdateLabel(string newLabel)
        {
            label = newLabel;
        }

		private void SetLabel(string newLabel)
		{
			string oldLabel = label;
			// Assigning the current label again does nothing and raises no event.
			if (newLabel != label)
			{
                label = newLabel;
				FireEvent(new NodeLabelChangedEvent(id, oldLabel, newLabel));
			}
		}

		private void FireEvent(IApplicationEvent applicationEvent)
		{
			// Without a mediator the label still changes but no one is told; a label set while the
			// factory is still building the node, before it assigns EventMediator, fires nothing.
			if (this.eventMediator != null)
			{
				this.eventMediator.FireEvent(applicationEvent);
			}
		}
		#endregion
        /// <summary>
        /// Generate new a ID and pass it to the activity variable as well
        /// </summary>
        public void RegenerateID()
        {
            // store old ID
            string oldId = this.id;

            // generate new one
            this.id = Guid.NewGuid().ToString();
            ActivityMetadata.log.Debug(string.Format("Changed id from {0} to {1}", oldId, id));

            // Requires ActivityWrapperModel to be set; each of the model's activity variables then
            // regenerates its own ID as well.
            foreach (IActivityVariable activityVariable in ActivityWrapperModel.ActivityVariables)
            {
                activityVariable.RegenerateID();
            }
        }
    }
}
