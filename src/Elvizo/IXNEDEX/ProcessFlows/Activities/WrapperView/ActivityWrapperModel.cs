/*
 * Wraps a plug-in model together with the activity's metadata and a list of input and output
 * variables. The constructor creates one static variable per input and output location in the
 * metadata. It also subscribes to variable-removed flow events, which clear any upstream reference
 * to the removed variable. Either Refresh overload swaps in new metadata and lets
 * ActivityMetadataResolver reconcile the variable list, keeping the result as a flag that
 * ShowVariableWarning reports once. Shutdown terminates the inner model and releases the list, the
 * metadata and the event helper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using log4net;
using Elvizo.IXNEDEX.Core;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Flows.FlowEvents;
using Elvizo.IXNEDEX.Flows.FlowEvents.Framework;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Input;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Output;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
using Elvizo.IXNEDEX.ProcessFlows.Events;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Targets;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.SAL.Services.Internal;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView
{
    using ActivityMetadata = SAL.DataTypes.ActivityMetadata;

    public class ActivityWrapperModel : IModel
    {
        private IPlugInModel innerModel;
        private List<IActivityVariable> activityVariables;
        private IActivityBrowser activityBrowser;
        ActivityMetadata metadata;
        private FlowEventHelper flowEventHelper;
        /// <summary>
        /// Result of the last Refresh; ShowVariableWarning clears it after showing the message.
        /// </summary>
        bool variablesChanged;

        private string id = String.Empty;

		public ActivityWrapperModel(IPlugInModel model, ActivityMetadata activityMetadata)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			if (activityMetadata == null)
			{
				throw new ArgumentNullException("activityMetadata");
			}

			innerModel = model;
			// A new GUID string per instance serves as the model ID.
			id = Guid.NewGuid().ToString();

			activityVariables = new List<IActivityVariable>();

			metadata = activityMetadata;
			InitializeAllVariables();

			InitializeEventSubscriptions();
		}

		private void InitializeEventSubscriptions()
		{
			// Only ActivityVariableRemovedEvent is subscribed; the helper is created here so that
			// FlowEventMediator can be assigned to it afterwards.
			IFlowEventSubscription[] subscriptions = new IFlowEventSubscription[] { 
				new FlowEventSubscription(typeof(ActivityVariableRemovedEvent), OnActivityVariableRemovedEvent)
			};

			flowEventHelper = new FlowEventHelper(subscriptions);
		}

		private void OnActivityVariableRemovedEvent(IFlowEvent flowEvent)
		{
			log.Debug("OnActivityVariableRemovedEvent received");
			ActivityVariableRemovedEvent activityVariableRemovedEvent = flowEvent as ActivityVariableRemovedEvent;
			// Assigning Target inside the loop is allowed because the list itself is not modified.
			// Only variables that target the removed variable through an UpstreamReferenceTarget
			// lose their target.
			foreach (IActivityVariable av in activityVariables)
            {
                if (av.Target is UpstreamReferenceTarget)
                {
                    log.DebugFormat("Found targeted variable {0}", av.Name);
                    if ((av.Target as UpstreamReferenceTarget).ActivityVariable == activityVariableRemovedEvent.ActivityVariable)
                    {
                        av.Target = null;
                    }
                }
            }
		}

		private void InitializeAllVariables()
		{
			InitializeVariables<InputActivityVariable>(metadata.Inputs);
			InitializeVariables<OutputActivityVariable>(metadata.Outputs);
		}

		/// <summary>
		/// A null collection adds nothing. For example, metadata with two inputs and one output
		/// yields three static variables named after their locations. Each of them gets a
		/// UseDefaultFileTarget when the inner model implements IActivityOptions.
		/// </summary>
		private void InitializeVariables<T>(ActivityLocationMetadata[] collection) where T : IActivityVariable, new()
		{
			if (collection != null)
			{
				foreach (ActivityLocationMetadata locationMetadata in collection)
				{
					T variable = new T();
					variable.Name = locationMetadata.Name;
                    variable.IsStatic = true;
					activityVariables.Add(variable);

					if (innerModel is IActivityOptions)
					{
						variable.Target = new UseDefaultFileTarget();
					}
				}
			}
		}

        public void Refresh(ActivityMetadata newMetadata)
		{
			metadata = newMetadata;
			// No dataflow definition is passed when refreshing from plain metadata.
			variablesChanged = ActivityMetadataResolver.Resolve(activityVariables, metadata, null);
		}

		/// <summary>
		/// Update the loaded information with information pulled from the activity info
		/// </summary>
		/// <param name="activityInfo">The activity info.</param>
		public void Refresh(ActivityInfo activityInfo)
		{
			metadata = activityInfo.Descriptor.ActivityMetadata;

			DataflowDefinition dfd = null;			
			// A dataflow definition is looked up by the descriptor's name only for job activity
			// metadata; otherwise the resolver gets null.
			if (metadata is JobActivityMetadata)
			{
				dfd = new DataflowManager().get(activityInfo.Descriptor.Name);
			}

			variablesChanged = ActivityMetadataResolver.Resolve(activityVariables, metadata, dfd);
		}
      
		public List<IActivityVariable> ActivityVariables
        {
            get { return activityVariables; }
            set { activityVariables = value; }
        }

        public IPlugInModel InnerModel
        {
            get { return innerModel; }
        }

		public string ID
		{
			get
			{
				return id;
			}
		}

        public IActivityBrowser ActivityBrowser
        {
            get {return activityBrowser; }
            set {activityBrowser = value; }
        }

		  public void Initialize(IPlugInContext context)
        {
            innerModel.Initialize(context);
        }

        /// <summary>
        /// Does nothing; the inner model is initialized through the overload that takes a context.
        /// </summary>
        public void Initialize()
        {
        }

        public void Shutdown()
        {
            if (innerModel != null)
            {
                innerModel.Terminate();
                innerModel = null;
            }

            if (activityVariables != null)
            {
				activityVariables.Clear();
                activityVariables = null;
            }
			 activityBrowser = null;
            metadata = null;

			if (flowEventHelper != null)
			{
				flowEventHelper.Dispose();
				flowEventHelper.FlowEventMediator = null;
				flowEventHelper = null;
			}
        }

		public ActivityMetadata Metadata
		{
			get
			{
				return metadata;
			}
		}


		#region IFlowEventable

		public IFlowEventMediator FlowEventMediator
		{
			get
			{
				return flowEventHelper.FlowEventMediator;
			}
			set
			{
				flowEventHelper.FlowEventMediator = value;
			}
		}

		#endregion
        /// <summary>
        /// Shows the message only when the last Refresh reported changes, then clears the flag so
        /// that later calls stay silent until another Refresh sets it.
        /// </summary>
        public void ShowVariableWarning(System.Windows.Forms.IWin32Window activeWindow)
        {
            if (variablesChanged)
            {
                System.Windows.Forms.MessageBox.Show(activeWindow, "Variables in this activity may have changed due to updates from the server.", "Update", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                variablesChanged = false;
            }
        }

		#region Logging
		private static readonly ILog log = LogManager.GetLogger(typeof(ActivityWrapperModel));
		#endregion
	}
}
