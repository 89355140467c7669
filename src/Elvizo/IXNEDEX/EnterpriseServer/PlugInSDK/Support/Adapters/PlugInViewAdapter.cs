using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.BLL.Mediators;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.Dataflows.Events;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Dataflows.Stages.Models;
using Elvizo.IXNEDEX.Dataflows.Stages.Views.RemoteOptions;
using Elvizo.IXNEDEX.Dataflows.Stages.Views.Runtime;
using Elvizo.IXNEDEX.Dataflows.Stages.Views.Settings;
using Elvizo.IXNEDEX.Managers;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.Managers.Views.Events;
using Elvizo.IXNEDEX.Options.OptionsView.Wrapper;
using Elvizo.IXNEDEX.CM;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context.Interfaces;
using System;
using System.Text;
using System.Windows.Forms;
using Elvizo.ESDCommonUI;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Adapters
{
    /// <summary>
    /// Wrapper class that adapts a IPlugInView to IView, and surfaces the IModel as a PlugInModel.
    /// </summary>
    public class PlugInViewAdapter : IOptionView, IHelpTopic, IHelpPrefix, IHasRuntimeInstances, IDistributable, IRemoteRouting
    {
        static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(PlugInViewAdapter));

        private ViewStateImpl viewState = null;
        private bool dirty = false;
        private DataflowNodeSettingsControl control = null;
        private EventHelper eventHelper = null;
        private CommonEditorDialogFactory editorFactory;
        private bool reverting = false;

        private RuntimeOptionsModel runtimeOptionsModel;
        private RuntimeOptionsView runtimeOptionsView;

        private RemoteServiceOptionsModel remoteServiceOptionsModel;
        private RemoteServiceOptionsView remoteServiceOptionsView;

        private string initialSetting = null;

        /// <summary>
        /// Gets or sets the event mediator.
        /// </summary>
        /// <value>The event mediator.</value>
        public IEventMediator EventMediator
        {
            get { return this.eventHelper.EventMediator; }
            set { this.eventHelper.EventMediator = value; }
        }

        /// <summary>
        /// Gets the view ID.
        /// </summary>
        /// <value>The view ID.</value>
        public string ID { get; private set; }

        /// <summary>
        /// Gets the WinForms control.
        /// </summary>
        /// <value>The control.</value>
        public Control Control { get { return this.control; } }

        /// <summary>
        /// Gets the plug-in view.
        /// </summary>
        public IPlugInView PlugInView { get; private set; }

        /// <summary>
        /// Gets the information of stage
        /// </summary>
        public PlugInModelAdapter StageSettingModel { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the view is dirty.
        /// </summary>
        /// <value><c>true</c> if dirty; otherwise, <c>false</c>.</value>
        public bool Dirty
        {
            // Reading Dirty has a side effect: once the runtime options model reports changes, the
            // flag is latched to true and stays true until a save, revert or revert event clears
            // it, even if the runtime options are later set back.
            get
            {
                if (this.RuntimeOptionsDirty)
                {
                    this.dirty = true;
                }

                return this.dirty;
            }
        }


        /// <summary>
        /// Gets the topic to show for online help.
        /// </summary>
        /// <value>The topic.</value>
        public string Topic { get { return this.PlugInView.HelpTopic; } }

        /// <summary>
        /// Gets a value indicating whether a specific help prefix should be used.
        /// </summary>
        /// <value><c>true</c> if a specific help prefix should be used; otherwise, <c>false</c>.</value>
        public bool HasPrefix
        {
            get
            {
                bool retValue = false;

                IHelpPrefix prefix = this.PlugInView as IHelpPrefix;
                if (prefix != null && prefix.HasPrefix)
                {
                    retValue = prefix.HasPrefix;
                }

                return retValue;
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
        public bool IsActive
        {
            get { return this.viewState.IsActive; }
            set { this.viewState.IsActive = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is shown.
        /// </summary>
        /// <value><c>true</c> if this instance is shown; otherwise, <c>false</c>.</value>
        public bool IsShown { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        public bool IsReadOnly
        {
            get { return this.viewState.IsReadOnly; }
            set { this.viewState.IsReadOnly = value; }
        }

        /// <summary>
        /// Initializes a new instance of the PlugInViewAdapter class.
        /// </summary>
        /// <param name="plugInView">The plug in view.</param>
        /// <param name="editorFactory">Editor factory.</param>
        public PlugInViewAdapter(IPlugInView plugInView, CommonEditorDialogFactory editorFactory) 
        {
			HasRuntimeInstances = false;
            StageSettingModel = null;
            
            PlugInView = null;
            if (plugInView == null)
            {
                throw new ArgumentNullException("plugInView");
            }

            if (editorFactory == null)
            {
                throw new ArgumentNullException("editorFactory");
            }
            
            this.editorFactory = editorFactory;
            this.PlugInView = plugInView;
            this.PlugInView.ContentChanged += OnViewContentChanged;

            this.ID = Guid.NewGuid().ToString();

            this.InitializeEventSubscriptions();

            log.DebugFormat("Constructed - view type: {0}", plugInView.GetType().FullName);
        }

        #region Subscriptions and handlers
        /// <summary>
        /// Initializes the event subscriptions.
        /// </summary>
        private void InitializeEventSubscriptions()
        {
            IEventSubscription[] subscriptions = new IEventSubscription[] 
            { 
                new EventSubscription(typeof(SaveViewEvent), this.OnSaveViewEvent), 
                new EventSubscription(typeof(RevertViewEvent), this.OnRevertViewEvent),
				new EventSubscription(typeof(RefreshViewEvent), this.OnRefreshViewEvent) 
            };

            this.eventHelper = new EventHelper(subscriptions);
        }

        /// <summary>
        /// Called when [save view event].
        /// </summary>
        /// <param name="applicationEvent">The application event.</param>
        private void OnSaveViewEvent(IApplicationEvent applicationEvent)
        {
            // Every adapter subscribes to the same save event, so the ViewID check limits the save
            // to the view it was sent to. If the sender has already validated, its result is
            // reused, so the warning box is not shown a second time.
            if (applicationEvent is SaveViewEvent && ((SaveViewEvent)applicationEvent).ViewID == this.ID)
            {
                log.DebugFormat("OnSaveViewEvent received by view.id = {0}", this.ID);
                // Run validation if necessary
                bool isValid = ((SaveViewEvent)applicationEvent).HasValidated
                    ? ((SaveViewEvent)applicationEvent).IsValid
                    : this.Validate();

                if (isValid)
                {
                    this.SaveChanges();
                    this.dirty = false;
                }

                // AfterSaveEvent is fired even when validation fails, so listeners always get the
                // outcome of a save request.
                this.eventHelper.FireEvent(new AfterSaveEvent(isValid));
            }
        }

        /// <summary>
        /// Called when [revert view event].
        /// </summary>
        /// <param name="applicationEvent">The application event.</param>
        private void OnRevertViewEvent(IApplicationEvent applicationEvent)
        {
            // The reverting flag is raised before the view ID is checked, so while any revert
            // event is being handled, including one for another view, content changes from this
            // plug-in view neither mark it dirty nor fire ViewChangedEvent.
            this.reverting = true;
            if (applicationEvent is RevertViewEvent && ((RevertViewEvent)applicationEvent).ViewID == this.ID)
            {
                log.DebugFormat("OnRevertViewEvent received by view.id = {0}", this.ID);
                // Reloading the view raises ContentChanged; the reverting flag set above keeps
                // that reload from marking the freshly reverted view dirty again.
                this.PlugInView.LoadFromModel(this.StageSettingModel.PlugInModel);
                this.dirty = false;
            }
            this.reverting = false;
        }

        /// <summary>
        /// Called when [refresh view event].
        /// </summary>
        /// <param name="applicationEvent">The application event.</param>
        private void OnRefreshViewEvent(IApplicationEvent applicationEvent)
        {
            if (applicationEvent is RefreshViewEvent && ((RefreshViewEvent)applicationEvent).ViewID == this.ID)
            {
                log.DebugFormat("OnRefreshViewEvent received by view.id = {0}", this.ID);
                this.PlugInView.LoadFromModel(this.StageSettingModel.PlugInModel);
            }
        }

        /// <summary>
        /// Handles the ContentChanged event of the PlugInView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnViewContentChanged(object sender, EventArgs e)
        {
            log.Debug("OnViewContentChanged");
            if (!reverting)
            {
                this.dirty = true;
                this.eventHelper.FireEvent(new ViewChangedEvent(this.ID));
            }
        }
        #endregion

        /// <summary>
        /// Initializes this view with the specified model.
        /// </summary>
        /// <param name="newModel">The new model.</param>
        public void Initialize(IModel newModel)
        {
            // The model must be a PlugInModelAdapter. Any other model leaves StageSettingModel
            // null, and the PlugInModel access below then throws.
            this.StageSettingModel = newModel as PlugInModelAdapter;
            // Store initial settings
            if (this.StageSettingModel is PlugInModelStageSettingsAdapter)
                initialSetting = ((PlugInModelStageSettingsAdapter)this.StageSettingModel).Settings;

            BaseModel plugInModel = this.StageSettingModel.PlugInModel as BaseModel;

            if (plugInModel != null)
            {
                // viewState is only set when the plug-in model is a BaseModel. Otherwise IsActive
                // and IsReadOnly throw on the null state.
                viewState = plugInModel.Context.GetInterface<ViewStateImpl>();
                PlugInView.Initialize(plugInModel.Context);
            }

            this.PlugInView.LoadFromModel(this.StageSettingModel.PlugInModel);

            this.control = new DataflowNodeSettingsControl();
            this.control.InnerControl = this.PlugInView.Control;

            this.PlugInView.Control.Dock = DockStyle.Fill;
            this.control.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
            
            // The remote model must exist before the runtime options view is set up.
            // HasRemoteRouting reads it to decide whether that view is needed, and the runtime
            // model keeps a reference to it.
            this.CreateRemoteOptionsModel();
            this.InitializeRuntimeOptionsView();
            
            log.Debug("Initialized");
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns><c>true</c> if the view is valid; otherwise, <c>false</c>.</returns>
        public bool Validate()
        {
            log.Debug("Validate");
            bool valid = true;
            if (this.PlugInView is IValidate)
            {
                IValidationResult result = ((IValidate)this.PlugInView).Validate();
                valid = result.Valid;

                StringBuilder sb = new StringBuilder();
                // All messages are joined into one warning box, one per line. When there are no
                // messages, nothing is shown, even if the result is invalid.
                if (result.Messages.Count > 0)
                {
                    foreach (string message in result.Messages)
                    {
                        sb.AppendFormat("{0}\n", message);
                    }

                    Elvizo.IXNEDEX.CM.MessageBox.Show(sb.ToString(), Properties.Resources.ValidationErrorsCaption, CM.MessageButtons.OK, CM.MessageIcon.Warning);
                }
            }

            return valid;
        }

        /// <summary>
        /// Reverts this instance.
        /// </summary>
        public void Revert()
        {
            if (this.StageSettingModel is PlugInModelStageSettingsAdapter)
                ((PlugInModelStageSettingsAdapter)this.StageSettingModel).Settings = initialSetting;

            this.PlugInView.LoadFromModel(this.StageSettingModel.PlugInModel);

            if (runtimeOptionsModel != null)
            {
                // Re-initializing the runtime model discards its pending edits, so
                // RuntimeOptionsDirty, and through it Dirty, becomes false again.
                runtimeOptionsModel.Initialize();
            }

            this.dirty = false;
        }

        /// <summary>
        /// Saves any changes.
        /// </summary>
        public void SaveChanges()
        {
            log.Debug("SaveChanges");
            // The plug-in view is always written into its model, even when nothing is dirty. The
            // runtime options are saved only when Dirty is true.
            this.PlugInView.StoreToModel();

            if (this.Dirty)
            {
                this.SaveRuntimeOptionsChanges();
                // Re-raising the content change after a save sets dirty back to true and fires
                // ViewChangedEvent. So after a save that found changes, OnSaveViewEvent has to
                // clear the flag itself, which it does after this method returns.
                OnViewContentChanged(this.control, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shutdowns this instance.
        /// </summary>
        public void Shutdown()
        {
            this.PlugInView.Terminate();
            log.Debug("Shutdown");
        }

        /// <summary>
        /// Executes application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Detaching first keeps content changes raised while the plug-in view disposes from
            // reaching an adapter that is being torn down.
            this.PlugInView.ContentChanged -= this.OnViewContentChanged;

            if (this.PlugInView is IDisposable)
            {
                ((IDisposable)this.PlugInView).Dispose();
            }

            this.eventHelper.Dispose();
            this.eventHelper.EventMediator = null;
            this.eventHelper = null;
            this.PlugInView = null;
            
            if (this.control != null)
            {
                this.control.InnerControl = null;
                this.control = null;
            }

            log.Debug("Dispose");
        }


        /// <summary>
        /// Call when refresh view.
        /// </summary>
        public void Refresh()
        { 
            this.PlugInView.LoadFromModel(this.StageSettingModel.PlugInModel);
            if (runtimeOptionsModel != null)
            {
                runtimeOptionsModel.Initialize();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has runtime instances.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has runtime instances; otherwise, <c>false</c>.
        /// </value>
        public bool HasRuntimeInstances
        {
            get;
            set;
        }

        /// <summary>
        /// Runtime Options (instances, batch size, groups by)
        /// </summary>
        public Control RuntimeOptionsControl
        {
            get
            {
                Control c = null;

                if (runtimeOptionsView != null)
                {
                    c = runtimeOptionsView.Control;
                    // The view is reloaded from the model on every read of this property, so edits
                    // not yet stored with StoreRuntimeOptionsChangeToModel are lost.
                    runtimeOptionsView.LoadFromModel(runtimeOptionsModel);
                }

                return c;
            }
        }

        /// <summary>
        /// Load runtime options information from configuration file.
        /// </summary>
        private void CreateRuntimeOptionsModel()
        {
            // The model is created once only; its Initial values are taken from the stage settings
            // as they are at that moment.
            if (runtimeOptionsModel == null)
            {
                runtimeOptionsModel = new RuntimeOptionsModel();

                IStageSettingsModel stageModel = StageSettingModel as IStageSettingsModel;
                if (stageModel != null)
                {
					// HasRuntimeInstances and IsDistributable have to be set before Initialize,
					// since InitializeRuntimeOptionsView only runs from there.
					runtimeOptionsModel.HasRuntimeInstances = HasRuntimeInstances;
                    runtimeOptionsModel.InitialRuntimeInstances = stageModel.NumberOfRuntimeInstances;
                    runtimeOptionsModel.InitialBatchSize = stageModel.BatchSize;
                    runtimeOptionsModel.InitialDistributed = stageModel.Distributed;
                    runtimeOptionsModel.InitialGroupFieldName = stageModel.GroupFieldName;
                    runtimeOptionsModel.IsDistributable = stageModel.IsDistributable;

                    Stage stage = stageModel.DataflowNode as Stage;
                    if (stage != null)
                    {
                        runtimeOptionsModel.InputFields = stage.GetInputFieldName();
                    }
                }

                //remote service options changes
                runtimeOptionsModel.RemoteModel = this.remoteServiceOptionsModel;

                runtimeOptionsModel.Initialize();
            }
        }
        
        /// <summary>
        /// Loads Runtime information and maps to the control.
        /// </summary>
        private void InitializeRuntimeOptionsView()
        {
            // The runtime options view is only built when at least one option applies. Otherwise
            // RuntimeOptionsControl returns null.
            if (HasRuntimeInstances || IsDistributable || this.HasRemoteRouting)
            {
                bool init = false;
                this.CreateRuntimeOptionsModel();

                if (runtimeOptionsView == null)
                {
                    runtimeOptionsView = new RuntimeOptionsView();
                    init = true;
                }

                runtimeOptionsView.LoadFromModel(this.runtimeOptionsModel);

                //if created default state
                if (init)
                {
                    // Read-only is applied only when the view is first created, so later changes
                    // to IsReadOnly do not reach an existing view.
                    runtimeOptionsView.ReadOnly = IsReadOnly;
                }
            }
        }

        /// <summary>
        /// Stores to model the plugin view and the runtime option view. 
        /// </summary>
        public void StoreRuntimeOptionsChangeToModel()
        {
            if (runtimeOptionsView != null)
            {
                runtimeOptionsView.StoreToModel();
            }
        }

        /// <summary>
        /// Saves changes to the runtime options.
        /// </summary>
        private void SaveRuntimeOptionsChanges()
        {
            IStageSettingsModel model = StageSettingModel as IStageSettingsModel;
            // Nothing is written back unless the runtime model reports changes. This includes the
            // server routing, which SaveRemoteOptionsChanges checks again.
            if (model != null && RuntimeOptionsDirty)
            {
                model.NumberOfRuntimeInstances = runtimeOptionsModel.RuntimeInstances;
                model.BatchSize = runtimeOptionsModel.BatchSize;
                model.Distributed = runtimeOptionsModel.Distributed;
                model.GroupFieldName = runtimeOptionsModel.GroupFieldName;

                SaveRemoteOptionsChanges();
                // The models are saved after their values are copied to the stage, so the dirty
                // check above still holds while they are copied.
                runtimeOptionsModel.Save();
            }
        }

        /// <summary>
        /// Indicates if the runtime settings are dirty
        /// </summary>
        private bool RuntimeOptionsDirty
        {
            get
            {
                return runtimeOptionsModel != null && runtimeOptionsModel.IsDirty();
            }
        }

        /// <summary>
        /// Changes the routing.
        /// </summary>
        public void ChangeRouting()
        {
            if (StageSettingModel is PlugInModelStageSettingsAdapter)
            {
                PlugInModelStageSettingsAdapter stageModel = (PlugInModelStageSettingsAdapter) StageSettingModel;

                Stage st = stageModel.DataflowNode as Stage;

                if (runtimeOptionsModel != null)
                {
                    // The current edits are stored first, so that reloading for the new server
                    // below does not drop them.
                    this.PlugInView.StoreToModel();

                    BaseModel pim = StageSettingModel.PlugInModel as BaseModel;
                    if (pim != null && st != null)
                    {
                        // The server ID is either the chosen remote server or the local default
                        // server from the stage descriptor. It depends on GetLocalServer returning
                        // a value here.
                        pim.Context.ServerId = runtimeOptionsModel.Remote?
                                                            runtimeOptionsModel.RemoteServer.serverId
                                                            :
                                                            st.StageMetadata.StageInfo.Descriptor.serverStageDefaults.GetLocalServer().serverId;
                    }

                    if (runtimeOptionsModel.IsRoutingChanged)
                    {
                        // The view is only reloaded when the routing really changed, because a
                        // reload replaces whatever the view is showing.
                        this.PlugInView.LoadFromModel(this.StageSettingModel.PlugInModel);
                    }
                }
            }
        }

        /// <summary>
        /// Remote options control.
        /// </summary>
        public Control RemoteOptionsControl
        {
            get
            {
                Control c = null;
                if(remoteServiceOptionsView != null)
                {
                    c = remoteServiceOptionsView.Control;
                    remoteServiceOptionsView.LoadFromModel(remoteServiceOptionsModel);
                }
                return c;
            }
        }

        /// <summary>
        /// Indicates if the plugin supports remoteness
        /// </summary>
        public bool HasRemoteRouting
        {
            get
            {
                bool rem = false;
                if (remoteServiceOptionsModel != null)
                {
                    rem = remoteServiceOptionsModel.HasRemoteRouting();
                }
                return rem;
            }
        }

        /// <summary>
        /// Stage Title for the painter
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        public string GetRemoteStageTitle(string title)
        {
            string retValue = title;

            if (runtimeOptionsModel != null)
            {
                retValue = runtimeOptionsModel.GetRemoteStageTitle(title);
            }

            return retValue;
        }

        /// <summary>
        /// Changes reflect to remote options model
        /// </summary>
        public void StoreRemoteOptionsChangeToModel()
        {
            // This requires InitializeRemoteOptionsView to have run first, because nothing else
            // creates remoteServiceOptionsView.
            remoteServiceOptionsView.StoreToModel();
        }

        /// <summary>
        /// Saves Changes performed on remote option view into model
        /// </summary>
        public void SaveRemoteOptionsChanges()
        {
            if(RuntimeOptionsDirty)
            {
                PlugInModelStageSettingsAdapter plugInModelStageSettingsAdapter = StageSettingModel  as  PlugInModelStageSettingsAdapter;
                if(plugInModelStageSettingsAdapter == null)
                {
                    return;
                }
                Stage stage = plugInModelStageSettingsAdapter.DataflowNode as Stage;
                if (stage != null)
                {
                    if (runtimeOptionsModel.Remote)
                    {
                        stage.ServerId = runtimeOptionsModel.RemoteServer.serverId;
                    }
                    else
                    {
                        stage.ServerId = stage.StageMetadata.StageInfo.Descriptor.serverStageDefaults.GetLocalServer().serverId;
                    }
                }

                // The painter is updated before the remote model is saved, and only when it
                // changes state is StagePainterChangedEvent fired.
                UpdateRemotePainter();

                remoteServiceOptionsModel.Save();
            }
        }

        /// <summary>
        /// Initializes the remote options view.
        /// </summary>
        public void InitializeRemoteOptionsView()
        {
            CreateRemoteOptionsModel();
            remoteServiceOptionsView = new RemoteServiceOptionsView();
            remoteServiceOptionsView.LoadFromModel(remoteServiceOptionsModel);
        }

        /// <summary>
        /// Creates the remote options model.
        /// </summary>
        private void CreateRemoteOptionsModel()
        {
            // A new model is built on every call, so calling InitializeRemoteOptionsView after
            // Initialize replaces the instance the runtime model already refers to.
            remoteServiceOptionsModel = new RemoteServiceOptionsModel();
            InitializeRemoteOptionsModel();
        }

        /// <summary>
        /// Initializes the remote options model.
        /// </summary>
        private void InitializeRemoteOptionsModel()
        {
            PlugInModelStageSettingsAdapter plugInModelStageSettingsAdapter = StageSettingModel as PlugInModelStageSettingsAdapter;
            if (plugInModelStageSettingsAdapter == null)
            {
                return;
            }
            Stage stage = plugInModelStageSettingsAdapter.DataflowNode as Stage;
            if (stage != null)
            {
                SAL.DataTypes.ServerStageDefaultsCollection serverStageDefaultsCollection =
                        stage.StageMetadata.StageInfo.Descriptor.serverStageDefaults;
                // An empty server ID, or one missing from the collection, falls back to the local
                // server. If there is no local server, the first entry is used, which needs a
                // collection that is not empty.
                if (stage.ServerId != null)
                {
                    remoteServiceOptionsModel.InitialRemoteServer = serverStageDefaultsCollection.GetByServerId(stage.ServerId);
                }//if
                //if no  serverId or local serverId not found -> local serverId
                if (this.remoteServiceOptionsModel.InitialRemoteServer == null)
                {
                    SAL.DataTypes.serverStageDefaults localServer =
                        serverStageDefaultsCollection.GetLocalServer() ?? serverStageDefaultsCollection[0];
                    remoteServiceOptionsModel.InitialRemoteServer = localServer;
                }

                remoteServiceOptionsModel.InitializeRemoteServerStageDefaults(serverStageDefaultsCollection,
                                                                              stage.ServerId);

            }
            this.remoteServiceOptionsModel.Initialize();
        }

        /// <summary>
        /// Updates the remote painter.
        /// </summary>
        private void UpdateRemotePainter()
        {
            bool remote = false;
            PlugInModelStageSettingsAdapter plugInModelStageSettingsAdapter = StageSettingModel as PlugInModelStageSettingsAdapter;
            if (plugInModelStageSettingsAdapter != null)
            {
                Stage stage = plugInModelStageSettingsAdapter.DataflowNode as Stage;
                if (stage != null)
                {
                    StatusPainter painter = stage.StagePainter as StatusPainter;
                    if (painter != null)
                    {
                        if (runtimeOptionsModel.Remote)
                        {
                            remote = true;
                        }

                        // StagePainterChangedEvent is fired only on a real change of state, which
                        // avoids redraws when the routing is unchanged.
                        if (painter.RemoteServer != remote)
                        {
                            painter.RemoteServer = remote;
                            eventHelper.FireEvent(new StagePainterChangedEvent(stage));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Indicates if the plugin supports distribution
        /// </summary>
        public bool IsDistributable
        {
            get;
            set;
        }

      
    }
}
