/*
 * Wraps a plug-in activity view in an ActivityWrapperControl that adds variable, control-file and
 * option editing around the inner view's own control, and presents the pair as one view. The
 * constructor hooks the inner view's change event and builds the save and revert subscriptions.
 * Initialize must then run with an ActivityWrapperModel whose inner model supplies a context, so
 * the wrapper control can be built and both parts loaded from the model. Save and revert requests
 * arrive either as direct calls or as application events addressed to this view's id. SaveChanges
 * pushes the control's options, variables and control files into the model, lets the inner view
 * store its data, and raises a ViewChangedEvent when anything was dirty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.Flows.FlowEvents.Framework;
using Elvizo.IXNEDEX.Managers.Models;
using Elvizo.IXNEDEX.Managers.Views;
using Elvizo.IXNEDEX.Managers.Views.Events;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.ControlFiles;
using Elvizo.IXNEDEX.ProcessFlows.Events;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView
{
    using CM;
    using EnterpriseServer.PlugInSDK.Support.Context;
    using Input;
    using Log = log4net;
    using Output;
    using Properties;
    using VariableControlUI;

    public class ActivityWrapperView : IOptionalView, IDisposable
    {
        #region Member Variables

        private static readonly Log.ILog log = Log.LogManager.GetLogger(typeof(ActivityWrapperView));
        /// <summary>
        /// The wrapped plug-in view; the constructor guarantees it is non-null, and only Dispose
        /// sets it back to null.
        /// </summary>
        private IPlugInView innerView;
        /// <summary>
        /// Combined with the control's own flag in Dirty; SaveChanges and Revert reset it.
        /// </summary>
        private bool innerViewDirty;
        /// <summary>
        /// Set by Initialize from the model passed in; its InnerModel is what the inner view loads
        /// from and stores to.
        /// </summary>
        private ActivityWrapperModel wrapperModel;
        /// <summary>
        /// Created in Initialize only when the model has an inner model, so it is null before that;
        /// IsReadOnly, Revert and SaveChanges test for null before using it.
        /// </summary>
        private ActivityWrapperControl control;
        /// <summary>
        /// A new GUID per instance; save and revert events are acted on only when their ViewID
        /// equals this value.
        /// </summary>
        private string id = string.Empty;
        private bool showView = true;
        /// <summary>
        /// Flow-level mediator copied from the model in Initialize; it carries
        /// ActivityVariableRemovedEvent, while view events go through EventMediator.
        /// </summary>
        private IFlowEventMediator flowEventMediator;
        private IEventSubscription[] eventSubscriptions;
        /// <summary>
        /// Holds the save and revert subscriptions; EventMediator reads and writes through it, and
        /// it is null after Dispose.
        /// </summary>
        private EventHelper eventHelper;
        /// <summary>
        /// Fetched from the inner model's context in Initialize; the IsReadOnly setter keeps it in
        /// step with the control.
        /// </summary>
        private ViewStateImpl viewState;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructs a ActivityWrapperView object.
        /// </summary>
        /// <param name="activityView">the inner view to wrap around.</param>
        /// <exception cref="System.ArgumentNullException">activityView cannot be null.</exception>
        public ActivityWrapperView(IPlugInView activityView)
        {
            if (activityView == null)
            {
                throw new ArgumentNullException("activityView");
            }
            innerView = activityView;
            innerViewDirty = false;
            // The handler only raises a flag; SaveChanges clears it once the inner view has
            // stored its data.
            innerView.ContentChanged += new EventHandler(this.innerView_ContentChanged);
            id = System.Guid.NewGuid().ToString();
            log.DebugFormat("Constructed with id {0}", id);
            // The subscriptions are built here, while the mediator they attach to is supplied
            // later through EventMediator.
            InitializeEventSubscriptions();
        }
        #endregion

        #region Event Handlers
        private void innerView_ContentChanged(object sender, EventArgs e)
        {
            innerViewDirty = true;
        }
        #endregion

        #region IView Members

        public string ID
        {
            get
            {
                return id;
            }
        }

        public Control Control
        {
            get 
            {
                return control;
            }
        }

        public bool Dirty
        {
            get 
            {
                // True if the wrapper control has unsaved edits or the inner view has raised
                // ContentChanged since the last save or revert. Requires Initialize to have
                // created the control.
                return control.Dirty || innerViewDirty;
            }
        }



        public bool IsActive
        {
            get { return control.IsActive; }
            set { control.IsActive = value; }
        }

        public bool IsShown
        {
            get { return control.IsShown; }
            set { control.IsShown = value; }
        }

        public bool IsReadOnly
        {
            get
            {
                return control.IsReadOnly;
            }
            // May be called before Initialize: each target is updated only if it already exists.
            set
            {
                if (viewState != null)
                {
                    viewState.IsReadOnly = value;
                }
                if (control != null)
                {
                    control.IsReadOnly = value;
                }
            }
        }

        /// <summary>
        /// Initializes ActivityWrapperView and its inner activity view.
        /// </summary>
        /// <param name="model">the data model for this view <see cref="IModel"/></param>
        /// <exception cref="System.ArgumentNullException">the inner model of the
        /// <see cref="ActivityWrapperModel"/> must implement <see cref="IContextProvider"/>.
        /// </exception>
        public void Initialize(IModel model)
        {
            log.Debug("Initialize");
            // The cast result is used without a null check, so the model passed in must be an
            // ActivityWrapperModel.
            wrapperModel = model as ActivityWrapperModel;
            flowEventMediator = wrapperModel.FlowEventMediator;
            // Without an inner model nothing else is built, and control, viewState and the inner
            // view stay uninitialized.
            if (wrapperModel.InnerModel != null)
            {
                // check if inner model supports IContextProvider interface.
                IContextProvider contextProvider = wrapperModel.InnerModel as IContextProvider;
                if (contextProvider == null)
                {
                    throw new ArgumentNullException("IReadOnlyContextProvider");
                }
                viewState = contextProvider.Context.GetInterface<ViewStateImpl>();
                // initialize inner view
                innerView.Initialize(contextProvider.Context);
                // The inner view is initialized first because its Control is embedded in the
                // wrapper control. The two flags tell the control whether the inner model is
                // IActivityVariableAware and IActivityHadoopFileServerAware.
                control = new ActivityWrapperControl(innerView.Control, (wrapperModel.InnerModel as IActivityVariableAware != null),
                    (wrapperModel.InnerModel as IActivityHadoopFileServerAware != null))
                {
                    CommonEditorDialogFactory = contextProvider.Context.GetInterface<IDialog>(),
                    Topic = innerView.HelpTopic
                };
                // Both halves load from the model: the inner view from InnerModel, the wrapper
                // control from the whole wrapper model.
                innerView.LoadFromModel(wrapperModel.InnerModel);
                control.LoadData(wrapperModel);
                control.FlowEventMediator = wrapperModel.FlowEventMediator;
                // Variables are handed to the control only for variable-aware inner models.
                var variableAware = wrapperModel.InnerModel as IActivityVariableAware;
                if (variableAware != null)
                {
                    control.Variables = variableAware.Variables;
                }
            }
        }

        private void InitializeEventSubscriptions()
        {
            // Both handlers ignore events whose ViewID differs from id, so only requests for this
            // view trigger a save or revert.
            eventSubscriptions = new IEventSubscription[]{
                    new EventSubscription(typeof(SaveViewEvent), this.OnSaveViewEvent),
                    new EventSubscription(typeof(RevertViewEvent), this.OnRevertViewEvent)
            };

            eventHelper = new EventHelper(eventSubscriptions);
        }

        /// <summary>
        /// Validates the entries in this view, implementing IValidate interface if necessary,
        /// otherwise just returns true.
        /// </summary>
        /// <returns>true if validation successful, otherwise false.</returns>
        public bool Validate()
        {
            log.Debug("Validate");
            bool valid = true;
            // Views that do not implement IValidate, and validators that return null, count as
            // valid.
            if (innerView is IValidate)
            {
                IValidationResult result = ((IValidate)innerView).Validate();
                if (result != null)
                {
                    valid = result.Valid;
                    StringBuilder message = new StringBuilder();
                    // Messages are shown whenever any exist, even if the result says Valid. Each
                    // goes on its own line, so failures A and B produce the text A, newline, B,
                    // newline.
                    if (result.Messages.Count > 0)
                    {
                        foreach (string failure in result.Messages)
                        {
                            message.AppendFormat("{0}\n", failure);
                        }
                        Elvizo.IXNEDEX.CM.MessageBox.Show(message.ToString(), Resources.ValidationErrorCaption,
                            MessageButtons.OK, MessageIcon.Warning);
                    }
                }
            }
            return valid;
        }

        /// <summary>
        /// Reverts this view.
        /// </summary>
        /// <remarks>
        /// This method loads the view with data from the model,
        /// discarding changes made by the user.
        /// </remarks>
        public void Revert()
        {
            log.Debug("Revert");
            // Does nothing before Initialize has set the model.
            if (innerView != null && wrapperModel != null)
            {
                // The wrapper control's variables, control files and options are reloaded too.
                innerView.LoadFromModel(wrapperModel.InnerModel);
                if (control != null)
                {
                    control.LoadData(wrapperModel);
                }
                // Clears only the inner view's flag, so Dirty no longer reports the discarded
                // inner edits.
                innerViewDirty = false;
            }
            
        }

        private void OnRevertViewEvent(IApplicationEvent applicationEvent)
        {
            RevertViewEvent revertViewEvent = applicationEvent as RevertViewEvent;
            if (revertViewEvent != null && revertViewEvent.ViewID == id)
            {
                log.Debug(string.Format("Received revert event. Reverting... id = {0}", id));
                Revert();
            }
        }

        /// <summary>
        /// Saves changes to this view.
        /// </summary>
        /// <remarks>
        /// This method saves all user entries/changes to model.
        /// </remarks>
        public void SaveChanges()
        {
            log.Debug("SaveChanges");
            bool wasDirty = false;
            if (control != null)
            {
                // Dirty is read before SaveOptions, so the decision to raise ViewChangedEvent uses
                // the control's state from before this save.
                wasDirty = control.Dirty;
                control.SaveOptions();
            }
            // Steps run in order: options, then variables, then control files, and last the inner
            // view's own StoreToModel.
            SetActivityVariables();
            // Control files are written only when the inner model implements
            // IActivityControlFilesModel, the type SetControlFiles casts it to.
            if (wrapperModel != null && 
                wrapperModel.InnerModel is IActivityControlFilesModel)
            {
                SetControlFiles();
            }
            innerView.StoreToModel();

            // ViewChangedEvent goes out only when a mediator is attached and something was dirty;
            // the inner flag is reset either way.
            if (EventMediator != null)
            {
                if (wasDirty || innerViewDirty)
                {
                    EventMediator.FireEvent(new ViewChangedEvent(id));
                }
            }
            innerViewDirty = false;
        }

        private void OnSaveViewEvent(IApplicationEvent applicationEvent)
        {
            log.Debug("OnSaveViewEvent");

            SaveViewEvent saveViewEvent = applicationEvent as SaveViewEvent;
            if (saveViewEvent != null && saveViewEvent.ViewID == id)
            {
                log.Debug(string.Format("Received save event. Saving... id = {0}", id));
                SaveChanges();
            }
        }

        public string[] GetActivityVariableNames()
        {
            return null;
        }

        /// <summary>
        /// Rebuilds the wrapper model's variable list from scratch, with input variables first and
        /// then output ones. A controller whose ActivityVariables is null adds nothing, so three
        /// inputs and no output list give a list of three.
        /// </summary>
        private void SetActivityVariables()
        {
            if (wrapperModel != null && control != null)
            {
                InputVariablesController inputController = control.InputVariablesController;
                OutputVariablesController outputController = control.OutputVariablesController;
                bool isInputController = (inputController != null && inputController.ActivityVariables != null);
                bool isOutputController = (outputController != null && outputController.ActivityVariables != null);
                
                wrapperModel.ActivityVariables = new List<IActivityVariable>();
                if (isInputController)
                {
                    wrapperModel.ActivityVariables.AddRange(inputController.ActivityVariables);
                }
                if (isOutputController)
                {
                    wrapperModel.ActivityVariables.AddRange(outputController.ActivityVariables);
                }
                // Removals are reported only when a flow mediator exists. Each variable removed in
                // either controller raises one ActivityVariableRemovedEvent, inputs before
                // outputs.
                if (flowEventMediator != null)
                {
                    List<IActivityVariable> removedVariables = new List<IActivityVariable>();
                    if (inputController != null && inputController.RemovedVariables.Count > 0)
                    {
                        removedVariables.AddRange(inputController.RemovedVariables);
                    }
                    if (outputController != null && outputController.RemovedVariables.Count > 0)
                    {
                        removedVariables.AddRange(outputController.RemovedVariables);
                    }
                    foreach (IActivityVariable remvar in removedVariables)
                    {
                        log.DebugFormat("Removing variable {0}", remvar.Name);
                        flowEventMediator.FireEvent(new ActivityVariableRemovedEvent(remvar));
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the inner model's ControlFiles with a new dictionary mapping each file's Name
        /// to its Contents. Dictionary.Add throws ArgumentException if two control files share a
        /// name.
        /// </summary>
        private void SetControlFiles()
        {
            if (wrapperModel != null && 
                control.ControlFilesController != null &&
                control.ControlFilesController.ControlFiles != null)
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                var model = (IActivityControlFilesModel)wrapperModel.InnerModel;
                foreach (IControlFile controlFile in control.ControlFilesController.ControlFiles)
                {
                    result.Add(controlFile.Name, controlFile.Contents);
                }
                model.ControlFiles = result;
            }
        }

        /// <summary>
        /// Concatenates names in a fixed order: control files, then input variables, then output
        /// variables. With 2 control files, 1 input and 3 outputs the array has 6 entries: indices
        /// 0 and 1 hold the file names, 2 the input, and 3 to 5 the outputs. All three controllers
        /// and their arrays must be non-null.
        /// </summary>
        public string[] GetSubstitutableVariableNames()
        {
            var numberOfControlFiles = control.ControlFilesController.ControlFiles.Length;
            var numberOfInputVariables = control.InputVariablesController.ActivityVariables.Length;
            var numberOfOutputVariables = control.OutputVariablesController.ActivityVariables.Length;
            string[] result = new string[numberOfControlFiles + numberOfInputVariables + numberOfOutputVariables];
            int index = 0;
            for (int i = 0; i < numberOfControlFiles; i++)
            {
                result[index] = control.ControlFilesController.ControlFiles[i].Name;
                index++;
            }
            for (int i = 0; i < numberOfInputVariables; i++)
            {
                result[index] = control.InputVariablesController.ActivityVariables[i].Name;
                index++;
            }
            for (int i = 0; i < numberOfOutputVariables; i++)
            {
                result[index] = control.OutputVariablesController.ActivityVariables[i].Name;
                index++;
            }
            return result;
        }

        #endregion
        #region IShut Members

        public void Shutdown()
        {
            log.Debug("Shutdown");
            // Lets the inner view release its resources; the wrapper's own cleanup happens in
            // Dispose.
            innerView.Terminate();
        }

        /// <summary>
        /// Passes through to the EventHelper that holds the save and revert subscriptions. Once
        /// Dispose has cleared the helper, reads return null and writes are dropped.
        /// </summary>
        public IEventMediator EventMediator 
        { 
            get 
            {
                IEventMediator result = null;
                if (eventHelper != null)
                {
                    result = eventHelper.EventMediator;
                }
                return result;
            }
            set
            {
                if (eventHelper != null)
                {
                    eventHelper.EventMediator = value;
                }
            }
        }

        #endregion

        #region IOptionalView Members

        public bool ShowView
        {
            get
            {
                return showView;
            }
            set
            {
                showView = value;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the inner view if it is disposable, then the wrapper control and the event
        /// helper, and drops the references. The helper's mediator is cleared after the helper is
        /// disposed.
        /// </summary>
        public void Dispose()
        {
            IDisposable innerControl = innerView as IDisposable;
            if (innerControl != null)
            {
                innerControl.Dispose();
            }
            if (control != null)
            {
                control.Dispose();
                control = null; 
            }
            innerView = null;
            if (eventHelper != null)
            {
                eventHelper.Dispose();
                eventHelper.EventMediator = null;
                eventHelper = null;
            }
            wrapperModel = null;
        }

        #endregion
    }
}
