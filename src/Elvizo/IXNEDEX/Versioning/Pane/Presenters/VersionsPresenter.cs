namespace Elvizo.IXNEDEX.Versioning.Pane.Presenters
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Controls;
    using System.Windows.Data;
    using ApplicationShell.Events.Framework;
    using ApplicationShell.Events.Versioning;
    using ApplicationShell.Events.WindowEvents;
    using Applications.ED.Events.Versioning;
    using BL;
    using ClientInterfaces;
    using Common.Applications.Dataflows.Events;
    using Common.Applications.Editing;
    using Controls.Canvas;
    using EnterpriseServer.PlugInSDK.Controls.Wpf;
    using log4net;
    using SAL.DataTypes.Versioning;
    using ViewModels;
    using ViewModels.Factories;
    using Views;
    using EventArgs = System.EventArgs;

    /// <summary>
    /// Presenter for the versions pane
    /// </summary>
    public class VersionsPresenter : IVersionsPresenter, IPresenter<IVersionsView, VersionsViewModel>
    {
        private static readonly ILog log = LogManager.GetLogger(typeof (VersionsPresenter));

        private readonly IEventMediator eventMediator;
        private readonly IEditingContextCache contextCache;
        private readonly IList<Operations.IPresenterOperation> presenterOps;
        private VersionsViewModel viewModel;
        private IVersionsView view;
        /// <summary>
        /// Canvas, embedded-flow flag and nodes of the flow's own working copy, captured on focus
        /// so they can be put back after an older version has been previewed on the canvas.
        /// </summary>
        private CanvasControl workingCopyCanvas;
        private IDataflowNode[] workingCopyDataflowNodes;
        private bool workingCopyHasEmbeddedFlow;

        /// <summary>
        /// Operations are handed this presenter and subscribed here, so the view-model must exist
        /// before InitPresenterOperations runs; the order of the three Init calls matters.
        /// </summary>
        public VersionsPresenter(IList<Operations.IPresenterOperation> presenterOps, IEventMediator eventMediator, IEditingContextCache contextCache)
        {
            this.presenterOps = presenterOps;
            this.eventMediator = eventMediator;
            this.contextCache = contextCache;
            InitViewModel();
            InitEventMediator();
            InitPresenterOperations();
        }

        public VersionsViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                viewModel = value;
                // Unsubscribing before subscribing keeps a single handler attached if the same
                // view-model instance is assigned again.
                viewModel.PropertyChanged -= OnViewModelChanged;
                viewModel.Filter.PropertyChanged -= OnFilterChanged;
                viewModel.PropertyChanged += OnViewModelChanged;
                viewModel.Filter.PropertyChanged += OnFilterChanged;
                // Either the view or the view-model may be set first; both setters call this, and
                // it does nothing until a view exists.
                WireUpViewToViewModel();
            }
        }

        public IVersionsView View
        {
            get { return view; }
            set
            {
                view = value;
                WireUpViewToViewModel();
            }
        }
        
        public IFlowUIContainer FlowUIContainer { get; private set; }

        private void InitViewModel()
        {
            ViewModel = new VersionsViewModel(eventMediator);
        }

        /// <summary>
        /// Subscribe to required events
        /// </summary>
        private void InitEventMediator()
        {
            eventMediator.Subscribe(new EventSubscription(typeof(ActiveViewGainedFocusEvent), OnActiveViewGainedFocusEvent));
            eventMediator.Subscribe(new EventSubscription(typeof(ActiveViewLosingFocusEvent), OnActiveViewLosingFocusEvent));
            eventMediator.Subscribe(new EventSubscription(typeof(EmbeddedFlowConvertedEvent), OnEmbeddedFlowConvertedEvent));
            eventMediator.Subscribe(new EventSubscription(typeof(ActiveViewClosingEvent), OnActiveViewClosingEvent));
        }

        /// <summary>
        /// Subscribe to the required presenter operations
        /// </summary>
        private void InitPresenterOperations()
        {
            foreach (var presenterOperation in presenterOps)
            {
                presenterOperation.Presenter = this;
                presenterOperation.EventMediator = eventMediator;
                presenterOperation.Subscribe();
            }
        }

        #region Event Handlers

        /// <summary>
        /// Called when any <see cref="VersionsViewModel"/> property changes
        /// </summary>
        /// <param name="sender">The object that fired the event</param>
        /// <param name="propertyChangedEventArgs">The event data</param>
        private void OnViewModelChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Each branch returns because one notification names exactly one property.
            if (propertyChangedEventArgs.Is<VersionHistoryViewModel>(() => viewModel.SelectedVersion))
            {
                OnSelectedVersionChanged();
                return;
            }

            if (propertyChangedEventArgs.Is<IList<VersionHistoryViewModel>>(() => viewModel.Versions))
            {
                OnVersionsCollectionChanged();
                return;
            }

            if (propertyChangedEventArgs.Is<bool>(() => viewModel.Visible))
            {
                OnVisibleChanged();
            }
        }


        /// <summary>
        /// Called when any filter property changes
        /// </summary>
        /// <param name="sender">The object that fired the event</param>
        /// <param name="propertyChangedEventArgs">The event data</param>
        private void OnFilterChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.Is<string>(() => viewModel.Filter.Text))
            {
                OnFilterTextChanged();
            }
        }

        /// <summary>
        /// Called when the version history collection changes
        /// </summary>
        private void OnVersionsCollectionChanged()
        {
            // The filter box is usable only while the list has entries; with no flow loaded the
            // list is empty.
            viewModel.Filter.IsEnabled = viewModel.Versions.Count > 0;
        }

        /// <summary>
        /// Called when a new version is selected
        /// </summary>
        private void OnSelectedVersionChanged()
        {
            try
            {
                // A null selection happens while the list is cleared or refreshed; nothing is
                // loaded and no SelectedVersionChangedEvent is fired.
                if (viewModel.SelectedVersion == null)
                {
                    return;
                }

                view.Cursor = System.Windows.Input.Cursors.Wait;

                // Choosing the working copy puts back the canvas captured on focus and drops
                // cached editing contexts of older versions.
                if (viewModel.SelectedVersion.IsWorkingCopy)
                {
                    UpdateFlowUIContainer(workingCopyCanvas, workingCopyHasEmbeddedFlow, workingCopyDataflowNodes);
                    contextCache.Clear();
                }
                else
                {
                    // A null context leaves the canvas unchanged, but SelectedVersionChangedEvent
                    // is still fired below.
                    var editingContext = contextCache.Get(viewModel.SelectedVersion, viewModel.FlowType);
                    if (editingContext != null)
                    {
                        var editContextControl = editingContext.UIContainer.EditContextControl;
                        UpdateFlowUIContainer(editContextControl.CanvasControl, editContextControl.HasEmbeddedFlow, editContextControl.DataflowNodes, viewModel.SelectedVersion);
                    }
                }

                eventMediator.FireEvent(new SelectedVersionChangedEvent(viewModel.SelectedVersion));
            }
            catch (Exception ex)
            {
                log.Error("Error loading selected version", ex);
                view.ShowError(Properties.Resources.ErrorSelectingVersion, ex);
            }
            finally
            {
                // Runs on the early return for a null selection too, so the cursor is reset even
                // though it was never set.
                view.Cursor = null;
            }
        }

        /// <summary>
        /// Version stays null for the working copy, which marks the canvas as showing the editable
        /// flow rather than a preview.
        /// </summary>
        private void UpdateFlowUIContainer(CanvasControl canvas, bool hasEmbeddedFlow, IDataflowNode[] dataflowNodes, VersionHistoryViewModel version = null)
        {
            if (FlowUIContainer != null)
            {
                FlowUIContainer.CanvasControl = canvas;
                FlowUIContainer.Version = version;
                FlowUIContainer.EditContextControl.HasEmbeddedFlow = hasEmbeddedFlow;
                FlowUIContainer.EditContextControl.DataflowNodes = dataflowNodes;
            }
        }

        /// <summary>
        /// Applies the filter predicate to the versions collection view
        /// </summary>
        private void OnFilterTextChanged()
        {
            // Re-applying the predicate makes the default view re-evaluate every item against the
            // new text.
            CollectionViewSource.GetDefaultView(viewModel.Versions).Filter = viewModel.Filter.Predicate;
        }

        /// <summary>
        /// Wires up the view-model to the view
        /// </summary>
        private void WireUpViewToViewModel()
        {
            if (View != null)
            {
                View.DataContext = ViewModel;
            }
        }

        /// <summary>
        /// Selects the working copy when the flow over which the pane was opened is closing
        /// </summary>
        /// <param name="applicationEvent">The event to handle</param>
        private void OnActiveViewClosingEvent(IApplicationEvent applicationEvent)
        {
            // Selecting the working copy restores its canvas before the document goes away.
            viewModel.SelectWorkingCopy();
        }

        /// <summary>
        /// Sets the view-model flow over which the pane is opened to when a flow document gains focus
        /// </summary>
        /// <param name="applicationEvent">The event to handle</param>
        private void OnActiveViewGainedFocusEvent(IApplicationEvent applicationEvent)
        {
            var viewEvent = applicationEvent as ActiveViewGainedFocusEvent;
            // Only flow documents are tracked; focus on other forms leaves the previous flow and
            // captured working copy in place.
            if (viewEvent != null && viewEvent.Form is IFlowUIContainer)
            {
                FlowUIContainer = (IFlowUIContainer)viewEvent.Form;
                // Captured before any preview replaces the canvas, so these always describe the
                // editable flow.
                workingCopyCanvas = FlowUIContainer.EditContextControl.CanvasControl;
                workingCopyHasEmbeddedFlow = FlowUIContainer.EditContextControl.HasEmbeddedFlow;
                workingCopyDataflowNodes = FlowUIContainer.EditContextControl.DataflowNodes;
                viewModel.FlowId = FlowUIContainer.FlowID;
                viewModel.FlowType = FlowUIContainer.FlowType;
                // Permissions come back by mutating the fired event, so the result is read after
                // FireEvent returns.
                viewModel.Permissions = GetPermissions(viewEvent.Form);
                eventMediator.FireEvent(new RefreshVersionsEvent());
            }
        }

        private EnterpriseServer.PlugInSDK.Interfaces.Security.Permission GetPermissions(System.Windows.Forms.Form form)
        {
            var evt = new GetFormPermissionsEvent(form);
            eventMediator.FireEvent(evt);
            return evt.Permission;
        }


        /// <summary>
        /// Called when the flow document goes out of focus
        /// </summary>
        /// <param name="applicationEvent">The event to handle</param>
        private void OnActiveViewLosingFocusEvent(IApplicationEvent applicationEvent)
        {
            var viewEvent = applicationEvent as ActiveViewLosingFocusEvent;
            if (viewEvent != null && viewEvent.Form is IFlowUIContainer)
            {
                FlowUIContainer = (IFlowUIContainer)viewEvent.Form;
                // The working copy goes back on the form before the pane clears, so a previewed
                // version never stays on the document after focus moves away.
                FlowUIContainer.EditContextControl.CanvasControl = workingCopyCanvas;
                FlowUIContainer.EditContextControl.HasEmbeddedFlow = workingCopyHasEmbeddedFlow;
                FlowUIContainer.EditContextControl.DataflowNodes = workingCopyDataflowNodes;
                FlowUIContainer.Version = null;
                viewModel.Clear();
            }
        }

        /// <summary>
        /// Called when the versions pane becomes visible
        /// </summary>
        private void OnVisibleChanged()
        {
            if (viewModel.Visible)
            {
                eventMediator.FireEvent(new RefreshVersionsEvent());
            }
        }

        /// <summary>
        /// Updates the working copy data when the embedded flow has been converted to a parent flow.
        /// </summary>
        /// <param name="applicationevent">The event to handle</param>
        private void OnEmbeddedFlowConvertedEvent(IApplicationEvent applicationevent)
        {
            var embeddedFlowConvertedEvent = applicationevent as EmbeddedFlowConvertedEvent;
            if (embeddedFlowConvertedEvent == null)
            {
                return;
            }

            // only update the working copy when active view gains focus; if the same flow is not selected, when
            // active view loses focus, CanvasControl gets reset to the working copy, and loses changes to parent flow
            if (embeddedFlowConvertedEvent.CanvasId == workingCopyCanvas.ID)
            {
                // Takes the current values from the form so that restoring the working copy later
                // keeps the conversion.
                workingCopyHasEmbeddedFlow = FlowUIContainer.EditContextControl.HasEmbeddedFlow;
                workingCopyDataflowNodes = FlowUIContainer.EditContextControl.DataflowNodes;
            }
        }

        #endregion Event Handlers
    }
}
