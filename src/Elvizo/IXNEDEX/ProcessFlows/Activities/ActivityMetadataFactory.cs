/*
 * Builds ActivityMetadata for flow nodes, either for a new activity chosen by name or from a saved
 * ActivityDefinition, and rebuilds views and painters when events ask for it. Both Create paths
 * take the ActivityInfo from the info map. Initialize then creates the wrapper model, the view and
 * the painter, wires activity variables from the view into the model, and finally attaches the
 * event mediator. Names missing from the map get a placeholder entry tied to the error console
 * item, which makes SetView show an ErrorView. The managers are set through properties after
 * construction; the event subscriptions are registered in the constructor.
 */
using System;
using log4net;
using Spring.Context;
using Elvizo.IXNEDEX.Common.Applications.Console;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Factory;
using Elvizo.IXNEDEX.Managers.DynamicObjects.Managers;
using Elvizo.IXNEDEX.Managers.Help;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.Managers.Views;
using Elvizo.IXNEDEX.Options.OptionsView.ErrorView;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView;
using Elvizo.IXNEDEX.ProcessFlows.Properties;
using Elvizo.IXNEDEX.SAL.DataTypes;
using ActivityInfoMap = Elvizo.IXNEDEX.ProcessFlows.Activities.ActivityInfoMap;
using IEventMediator = Elvizo.IXNEDEX.ApplicationShell.Events.Framework.IEventMediator;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Adapters;
using IPlugInContext = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.IPlugInContext;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ProcessFlows.Events;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
    public class ActivityMetadataFactory : IApplicationContextAware, IActivityMetadataFactory
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ActivityMetadataFactory));
        private IActivityInfoMap infoMap;

        private IDynamicObjectManager<IModel> modelManager;
        private IDynamicObjectManager<IView> viewManager;
        private IDynamicObjectManager<IPainter> painterManager;
        private HelpManager helpManager;
        private CommonEditorDialogFactory commonEditorDialogFactory;

        /// <summary>
        /// Holds both the subscriptions and the mediator; EventMediator reads and writes through
        /// it, so it exists from the constructor on.
        /// </summary>
        private EventHelper eventHelper = null;

        public IApplicationContext ApplicationContext { get; set; }

        public IDynamicObjectManager<IModel> ModelManager
        {
            get { return modelManager; }
            set { modelManager = value; }
        }

        public IDynamicObjectManager<IView> ViewManager
        {
            get { return viewManager; }
            set { viewManager = value; }
        }

        public IDynamicObjectManager<IPainter> PainterManager
        {
            get { return painterManager; }
            set { painterManager = value; }
        }

        public HelpManager HelpManager
        {
            get { return helpManager; }
            set { helpManager = value; }
        }

        public CommonEditorDialogFactory CommonEditorDialogFactory
        {
            get { return commonEditorDialogFactory; }
            set { commonEditorDialogFactory = value; }
        }

        public IEventMediator EventMediator
        {
            // Delegates to eventHelper, which the constructor creates before any caller can use
            // this property.
            get { return eventHelper.EventMediator; }
            set { eventHelper.EventMediator = value; }
        }

        public ActivityMetadataFactory(IActivityInfoMap activityInfoMap)
        {
            commonEditorDialogFactory = null;
            helpManager = null;
            painterManager = null;
            viewManager = null;
            modelManager = null;
            ApplicationContext = null;
            
            if (activityInfoMap == null)
            {
                throw new ArgumentNullException("activityInfoMap");
            }
            infoMap = activityInfoMap;
            InitializeEventSubscriptions();

        }

        private void InitializeEventSubscriptions()
        {

            // Views are rebuilt on ActivityViewChangedEvent and painters on
            // ActivityPainterRefreshEvent; both handlers take the Activity from the event's node.
            IEventSubscription ActivityViewChangeEvent = new EventSubscription(typeof(ActivityViewChangedEvent),
                                        new EventFiredHandler(OnActivityViewChangedEvent));

            IEventSubscription ActivityPainterRefreshSubscription = new EventSubscription(typeof(ActivityPainterRefreshEvent),
                                        new EventFiredHandler(OnActivityPainterRefreshEvent));

            IEventSubscription[] subscriptionArray = new IEventSubscription[] {
                ActivityViewChangeEvent,
                ActivityPainterRefreshSubscription };

            eventHelper = new EventHelper(subscriptionArray);
        }

        public ActivityMetadata Create(string name)
        {
            log.DebugFormat("Create with name {0}", name);

            ActivityMetadata metadata = new ActivityMetadata();

            // With an ActivityInfoMap, Get throws until Load has run and returns null for a name
            // it does not hold.
            ActivityInfo activityInfo = infoMap.Get(name);
            metadata.ActivityInfo = activityInfo;

            // For a brand-new node the unconfigured flag comes straight from the descriptor's
            // RequireConfig, since there are no saved settings yet; without server metadata a
            // default instance is used.
            SAL.DataTypes.ActivityMetadata serverMetaData = RetrieveServerActivityMetadata(metadata);

            Initialize(metadata, serverMetaData.RequireConfig);

            return metadata;
        }

        public ActivityMetadata Create(ActivityDefinition activityDefinition)
        {
            log.DebugFormat("Create with definition {0}", activityDefinition);

            // Reuses the saved node ID instead of generating a new GUID.
            ActivityMetadata metadata = new ActivityMetadata(activityDefinition.ID);

            String activityName = activityDefinition.ActivityName;
            // An activity that is saved in a flow but absent from the map gets a placeholder entry
            // first, so the rest of creation still finds an ActivityInfo.
            if (infoMap != null && !infoMap.Contains(activityName))
            {
                CreateMissingActivityInfo(activityName, activityDefinition);
            }

            if (infoMap != null)
            {
                metadata.ActivityInfo = infoMap.Get(activityName);
            }

            // Example: RequireConfig true and empty Settings gives true, so the painter marks the
            // node unconfigured; any non-empty Settings gives false.
            bool unConfig = IsActivityUnconfig(metadata.ActivityInfo, activityDefinition);

            Initialize(metadata, unConfig);

            // setting
            if (metadata.ActivityWrapperModel.InnerModel is IActivitySettings)
            {
                ((IActivitySettings) metadata.ActivityWrapperModel.InnerModel).Settings = activityDefinition.Settings;
            }

            return metadata;
        }

        private bool IsActivityUnconfig(ActivityInfo activityInfo, ActivityDefinition activityDefinition)
        {
            bool unconfig = false;

            // The descriptor's metadata may be null, and in that case the node never counts as
            // unconfigured.
            if (activityInfo.Descriptor.ActivityMetadata != null &&
                activityInfo.Descriptor.ActivityMetadata.RequireConfig &&
                String.IsNullOrEmpty(activityDefinition.Settings))
            {
                unconfig = true;
            }

            return unconfig;
        }

        /// <summary>
        /// Initializes the specified metadata.
        /// </summary>
        /// <param name="metadata">The metadata.</param>
        /// <exception cref="InvalidOperationException">
        /// If the IModel instance cannot be retrieved, or the type cannot be set.
        /// </exception>
        private void Initialize(ActivityMetadata metadata, bool unConfig)
        {   
            log.DebugFormat("Initializing with metadata {0}", metadata);

            // SetModel throws InvalidOperationException when the model definition does not yield a
            // plug-in model, which stops creation before any view or painter is built.
            SetModel(metadata);
            SetView(metadata);
            // SetPainter may assign Label, but that can only fire through the node's own mediator,
            // which is still unset here, so creation raises no label event.
            SetPainter(metadata, unConfig);

            // Workaround for a plug-in design problem
            // * Call this after SetModel, because model needs to be created. (I know if can be defined in view definition too)
            // * Call this before before rendering of the view, so event handler can be subscribe separately.
            if (metadata.ActivityWrapperModel.InnerModel is IActivityVariableAware
                && metadata.ActivityWrapperView is ActivityWrapperView)
            {
                (metadata.ActivityWrapperModel.InnerModel as IActivityVariableAware).Variables = new GetVariables(
                    (metadata.ActivityWrapperView as ActivityWrapperView).GetSubstitutableVariableNames);
            }

            // From here on, label changes made through Label are broadcast, as happens during a
            // later painter refresh.
            metadata.EventMediator = this.EventMediator;
            
            log.DebugFormat("Initialized with metadata {0}", metadata);
        }

        private SAL.DataTypes.ActivityMetadata RetrieveServerActivityMetadata(ActivityMetadata activityMetadata)
        {
            SAL.DataTypes.ActivityMetadata result;
            // Falls back to a new metadata object when there is no info or the descriptor carries
            // none, so callers can always read RequireConfig.
            if (activityMetadata.ActivityInfo != null && activityMetadata.ActivityInfo.Descriptor.ActivityMetadata != null)
            {
                result = activityMetadata.ActivityInfo.Descriptor.ActivityMetadata;
            }
            else
            {
                result = new SAL.DataTypes.ActivityMetadata();
            }

            return result;
        }

        private void SetModel(ActivityMetadata activityMetadata)
        {
            log.Debug("SetModel");

            // Without a model manager no wrapper model is built.
            if (modelManager == null)
            {
                return;
            }

            // Add model definition to model manager and retrieve the added model
            string Id = modelManager.Add(activityMetadata.ActivityInfo.ConsoleItem.ModelDefinition);
            IModel model = modelManager.Get(Id);
            // Only plug-in models are accepted; any other model type ends creation with
            // InvalidOperationException.
            if (model is PlugInModelAdapter)
            {
                // Set activity model
                activityMetadata.ActivityWrapperModel = new ActivityWrapperModel(
                    (model as PlugInModelAdapter).PlugInModel,
                    RetrieveServerActivityMetadata(activityMetadata));

                // Initialize the IPlugInModel with IPlugInContext
                IPlugInContext modelPlugInContext =
                    PlugInContextFactory.Create(
                        new ViewStateImpl(false, true),
                        commonEditorDialogFactory,
                        EventMediator);

                // Assigning ActivityWrapperModel above also copies the node's flow event mediator
                // onto the new model before the model is initialized.
                activityMetadata.ActivityWrapperModel.Initialize(modelPlugInContext);

            }
            else
            {
                throw new InvalidOperationException(Resources.ActivityModelErrMsg);
            }
        }

        private void SetView(ActivityMetadata activityMetadata)
        {
            log.Debug("SetView");

            // With no view manager the node keeps whatever view it had.
            if (viewManager != null)
            {
                ActivityInfo activityInfo = activityMetadata.ActivityInfo;
                
                // A placeholder descriptor gets an ErrorView naming the missing activity instead
                // of the plug-in view.
                if (activityInfo != null && activityInfo.IsEmptyActivityDescriptor)
                {
                    // build error msg
                    String[] parameters = new String[] {activityMetadata.ActivityInfo.Descriptor.Name};
                    SetErrorView(activityMetadata, ErrorView.MessageId.CANNOT_FIND_ACTIVITY, parameters);
                }
                else
                {
                    // normal view
                    SetNormalView(activityMetadata);
                }
            }
        }

        private void SetNormalView(ActivityMetadata activityMetadata)
        {
            IView oldView =  activityMetadata.ActivityWrapperView;
            ActivityInfo activityInfo = activityMetadata.ActivityInfo;

            // A view is built only when there is none yet, or when an ErrorView is being replaced
            // because the info now has a real descriptor; any other existing view is kept, so
            // repeated calls do not stack views.
            if ((oldView == null) ||
                ((oldView is ErrorView) &&
                  (activityInfo != null) &&
                   !activityInfo.IsEmptyActivityDescriptor))
            {
                string id = viewManager.Add(activityInfo.ConsoleItem.ViewDefinition);
                PlugInViewAdapter plugInViewAdapter = viewManager.Get(id) as PlugInViewAdapter;
                // If the manager returns something other than a plug-in view adapter, no view is
                // assigned and no error is raised.
                if (plugInViewAdapter != null)
                {
                    if (plugInViewAdapter.PlugInView != null)
                    {
                        ActivityWrapperView wrapperView = new ActivityWrapperView(plugInViewAdapter.PlugInView);
                        wrapperView.EventMediator = EventMediator;
                        if (activityMetadata.ActivityInfo != null)
                        {
                            // The success activity gets a wrapper with ShowView false; every other
                            // named activity shows its view.
                            wrapperView.ShowView = activityMetadata.ActivityInfo.Name != ActivityInfoMap.SUCCESS_ACTIVITY_NAME;
                        }
                        // The wrapper is registered with the view manager too, in addition to the
                        // plug-in view added above.
                        viewManager.Add(wrapperView);
                        activityMetadata.ActivityWrapperView = (IView)wrapperView;
                    }
                    else
                    {
                        throw new InvalidOperationException(Resources.ActivityViewSettingErrMsg);
                    }
                }
            }
        }

        private void SetErrorView(ActivityMetadata activityMetadata, ErrorView.MessageId messageId,
            String[] parameters)
        {
            if (viewManager != null && activityMetadata != null)
            {
                // Registered with the view manager and replacing any current view, just as a
                // normal view would be.
                ErrorView errorView = new ErrorView(messageId, parameters);
                viewManager.Add(errorView);
                activityMetadata.ActivityWrapperView = (IView)errorView;
            }
        }
        
        /// <summary>
        /// Sets the painter.
        /// </summary>
        /// <param name="metadata">The metadata.</param>
		private void SetPainter(ActivityMetadata metadata, bool unConfig)
        {
			IPainter plugInPainter = null;

        	if (painterManager != null)
            {
				// Requires ActivityInfo and its console item; an empty ID from the manager leaves
				// the painter null.
				string id = painterManager.Add(metadata.ActivityInfo.ConsoleItem.PainterDefinition);
				
				if (!string.IsNullOrEmpty(id))
				{
					plugInPainter = painterManager.Get(id);
				}
				
				// Only a localizer adapter produces a painter here. The plug-in localizer is
				// wrapped so that its label comes from DynamicLabelBuilder, then in an
				// ActivityWrapperLocalizer carrying the descriptor name, then in a StatusPainter
				// whose StageUnConfig flag is the unConfig argument.
				if (plugInPainter is PlugInLocalizerAdapter)
				{
				    IPlugInLocalizer pluginLocalizer = new DynamicLabelLocalizer((plugInPainter as PlugInLocalizerAdapter).PlugInLocalizer,
				                                                                 metadata.ActivityInfo);
				    	
				    // create decorator 'painter' for activity wrapper
				    ActivityWrapperLocalizer activityWrapperLocalizer =
				        new ActivityWrapperLocalizer(pluginLocalizer, metadata.ActivityInfo.Descriptor.Name);

				    SAL.DataTypes.ActivityMetadata serverMetaData = RetrieveServerActivityMetadata(metadata);

				    // create decorator 'locator' for UnconfigPainter
				    // stage unconfig really belong stage painter, but seems hard. Move here for now
				    StatusPainter status = new StatusPainter(activityWrapperLocalizer) { StageUnConfig = unConfig };
				    metadata.ActivityPainter = status;

				    // Setting Label goes through the node's label setter, so during a painter
				    // refresh, when the mediator is set, a changed label raises
				    // NodeLabelChangedEvent.
				    metadata.Label = pluginLocalizer.Label;
				}
            }

            // fallback
            if (plugInPainter == null)
            {
                plugInPainter = new DefaultPainter(
                        "gear.png",
                        false,
                        metadata.ActivityInfo.Name);
            }
        }

        private void CreateMissingActivityInfo(string activityName, ActivityDefinition activityDefinition)
        {
            // it is possible a process has an activity that was disabled (dragged out of stage collection)
            log.Info(string.Format(Resources.CreateMissingActivityErrMsg, activityName));
            // The placeholder pairs an EmptyActivityDescriptor built from the saved definition
            // with the error console item, so SetView later picks the CANNOT_FIND_ACTIVITY error
            // view for it.
            ActivityInfo activityInfo =
                new ActivityInfo(new EmptyActivityDescriptor(activityName, activityDefinition),
                                    infoMap.StageItemRetriever.GetStageItems().FindByName(ActivityInfoMap.ErrorConsoleItemName));
            // The entry goes into the shared map, so later nodes with the same name reuse it until
            // the map is loaded again.
            infoMap.Add(activityInfo.Name, activityInfo);
        }

        /// <summary>
        /// OnActivityViewChangedEvent
        /// </summary>
        /// <param name="applicationEvent"></param>
        private void OnActivityViewChangedEvent(IApplicationEvent applicationEvent)
        {
            ActivityViewChangedEvent activityViewChange = applicationEvent as ActivityViewChangedEvent;
            if (activityViewChange != null)
            {
                // Events whose node is not an Activity are ignored.
                Activity activity = activityViewChange.ProcessFlowNode as Activity;
                if (activity != null)
                {
                    ActivityMetadata metadata = activity.Metadata;

                    IView activityView = metadata.ActivityWrapperView;
                    ActivityInfo activityInfo = metadata.ActivityInfo;

                    // re-create model
                    // 1. Current view is noted view
                    // 2. There is actitivyInfo for activity
                    // 3. The actitviyInfo has no empty activitydescriptor
                    if ((activityView is ErrorView) &&
                        (activityInfo != null) &&
                        !activityInfo.IsEmptyActivityDescriptor)
                    {
                        // The model is rebuilt only when an ErrorView is showing and the info now
                        // has a real descriptor; SetView below then replaces the ErrorView through
                        // SetNormalView. While a placeholder descriptor is still in place, SetView
                        // installs another ErrorView.
                        SetModel(metadata);
                    }

                    // generate view
                    SetView(metadata);
                }
            }
        }

        /// <summary>
        /// OnActivityPainterRefreshEvent
        /// </summary>
        /// <param name="applicationevent"></param>
        private void OnActivityPainterRefreshEvent(IApplicationEvent applicationevent)
        {
            ActivityPainterRefreshEvent activityPainterRefresh = applicationevent as ActivityPainterRefreshEvent;
            if (activityPainterRefresh != null)
            {
                Activity activity = activityPainterRefresh.ProcessFlowNode as Activity;
                if (activity != null)
                {
                    //Set painter
                    ActivityMetadata metadata = activity.Metadata;
                    // Uses the node's current unconfigured cue instead of recomputing it from
                    // settings.
                    SetPainter(metadata, activity.VisualCue.ActivityUnConfig);
                }
                // ActivityPainterChangedEvent is raised for every refresh event of this type,
                // after the painter is reset whenever the node is an Activity.
                eventHelper.FireEvent(new ActivityPainterChangedEvent(activity));
            }
        }

    }
}
