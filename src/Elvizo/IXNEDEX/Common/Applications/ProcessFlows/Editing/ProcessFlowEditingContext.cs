/*
 * Keeps one process flow's model and its canvas in step. The constructor builds a diagram whose
 * drop strategy is this context and subscribes to the canvas events. When a stored definition is
 * given, it draws its activities and transitions and reads its metadata. Every canvas event is
 * first checked against this canvas's ID, and the map from canvas objects to flow objects turns a
 * clicked, renamed or deleted canvas object into its activity or transition. Changes set Dirty and
 * the change kind and mark the hosting form. Validation and runs go to the server with a
 * definition rebuilt from the flow and the node positions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Docking;
using Elvizo.IXNEDEX.Common.Applications.Editing.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.Clipboard;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.NodeSpecs;
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Properties;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Validation;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.Controls.Canvas.DragDrop;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Controls.Canvas.Objects.Descriptors;
using Elvizo.IXNEDEX.Flows.FlowAccess;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.Managers.Views;
using Elvizo.IXNEDEX.ProcessFlows;
using Elvizo.IXNEDEX.ProcessFlows.Activities;
using Elvizo.IXNEDEX.ProcessFlows.Conversion;
using Elvizo.IXNEDEX.ProcessFlows.Transitions;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.SAL.Services;
using Infragistics.Win.UltraWinDock;
using Northwoods.Go;
using MessageBox = Elvizo.IXNEDEX.CM.MessageBox;
using MessageButtons = Elvizo.IXNEDEX.CM.MessageButtons;
using MessageIcon = Elvizo.IXNEDEX.CM.MessageIcon;

namespace Elvizo.IXNEDEX.Common.Applications.ProcessFlows.Editing
{
    /// <summary>
    /// One open process flow: its model and its canvas kept in step. Activities dropped from the
    /// toolbox and links drawn between them become activities and transitions of the flow;
    /// deleting, renaming and moving on the canvas change the flow.
    /// </summary>
    public class ProcessFlowEditingContext : EditingContext, IDropStrategy
    {
        /// <summary>
        /// Maps each canvas node or link to the activity or transition it shows. AddNode, Build and
        /// OnLinkCreated add entries and OnObjectDeleted removes them; the event handlers ignore
        /// objects that are not in the map.
        /// </summary>
        private readonly Dictionary<ICanvasObject, IProcessFlowObject> objects = new Dictionary<ICanvasObject, IProcessFlowObject>();
        private readonly IActivityFactory activityFactory;
        private readonly ITransitionMetadataFactory transitionMetadataFactory;
        private readonly ProcessFlowConverter converter;
        /// <summary>
        /// Holds the subscriptions below and the mediator they are attached to; the EventMediator
        /// property reads and writes through it.
        /// </summary>
        private readonly EventHelper eventHelper;

        public ProcessFlowEditingContext(ProcessFlow flow, ProcessFlowDefinition definition, IActivityFactory activityFactory,
            ITransitionMetadataFactory transitionMetadataFactory, ProcessFlowConverter converter, IEventMediator eventMediator, IFlowAccessMode accessMode)
        {
            Flow = flow;
            AccessMode = accessMode;
            this.activityFactory = activityFactory;
            this.transitionMetadataFactory = transitionMetadataFactory;
            this.converter = converter;
            // Registering this context as the view's drop strategy is what routes palette drags to
            // CanDrop and Drop.
            var view = new DiagramView { DropStrategies = new IDropStrategy[] { this } };
            Canvas = new CanvasControl(new Diagram(view)) { EventMediator = eventMediator, Dock = DockStyle.Fill };
            // The helper must exist before EventMediator is set below, since that setter writes
            // into it. A move only marks the flow dirty, with ChangeTypes.None as its kind.
            eventHelper = new EventHelper(new IEventSubscription[]
            {
                new EventSubscription(typeof(LinkCreatedEvent), OnLinkCreated),
                new EventSubscription(typeof(ObjectDeletedEvent), OnObjectDeleted),
                new EventSubscription(typeof(ObjectDoubleClickedEvent), OnObjectDoubleClicked),
                new EventSubscription(typeof(ObjectRenamedEvent), OnObjectRenamed),
                new EventSubscription(typeof(ObjectContextClickedEvent), OnObjectContextClicked),
                new EventSubscription(typeof(ObjectMovedEvent), e => Changed(e, ChangeTypes.None))
            });
            EventMediator = eventMediator;
            // With no definition the flow starts empty and its metadata is left as given.
            if (definition != null)
            {
                Build(definition);
                ReadMetadata(definition);
            }
            // The canvas is read-only when the access mode lacks Modify; CanDrop and the Delete
            // menu item both check this flag.
            Canvas.IsReadOnly = !accessMode.Allows(FlowPermissions.Modify);
        }

        public ProcessFlow Flow { get; private set; }

        public CanvasControl Canvas { get; private set; }

        public IFlowAccessMode AccessMode { get; private set; }

        /// <summary>The Validation pane, whose viewer shows the results of <see cref="Validate(bool)"/>.</summary>
        public IDockPane ValidationPane { get; set; }

        /// <summary>The flow's version and who created and changed it when.</summary>
        public FlowProperties Properties { get; } = new FlowProperties();

        /// <summary>Takes the metadata of the flow as the server stored it, into the flow's metadata and its properties.</summary>
        public void ReadMetadata(ProcessFlowDefinition definition)
        {
            // The metadata must be a ProcessFlowMetadata or the cast throws. A date missing from
            // the definition leaves the metadata's current date in place, while Properties
            // receives it as null.
            var metadata = (ProcessFlowMetadata)Flow.Metadata;
            metadata.CreatedBy = definition.CreatedBy;
            metadata.LastModifiedBy = definition.LastModifiedBy;
            if (definition.CreatedDate.HasValue)
            {
                metadata.CreatedDate = definition.CreatedDate.Value;
            }
            if (definition.LastModifiedDate.HasValue)
            {
                metadata.LastModifiedDate = definition.LastModifiedDate.Value;
            }
            Properties.Read(definition.Version, definition.CreatedBy, definition.CreatedDate, definition.LastModifiedBy, definition.LastModifiedDate);
        }

        /// <summary>
        /// There is no backing field: the mediator lives in the event helper, which attaches the
        /// subscriptions to it.
        /// </summary>
        public override IEventMediator EventMediator
        {
            get { return eventHelper.EventMediator; }
            set { eventHelper.EventMediator = value; }
        }

        /// <summary>
        /// Always null for a process flow, as are FlowController and FlowManager below.
        /// </summary>
        public override IFlowEditingContextState ContextState
        {
            get { return null; }
        }

        public override IFlowController FlowController
        {
            get { return null; }
        }

        public override IFlowManager FlowManager
        {
            get { return null; }
        }

        public override string FlowID
        {
            // The ID lives in the flow's metadata; FlowEditorForm reads it through the context for
            // its title.
            get { return ((ProcessFlowMetadata)Flow.Metadata).ID; }
            set { ((ProcessFlowMetadata)Flow.Metadata).ID = value; }
        }

        public override bool NewFlow { get; set; }

        public override bool Dirty { get; set; }

        public override ChangeTypes DirtyType { get; set; }

        /// <summary>The form that shows this flow.</summary>
        public void SetUIContainer(IFlowUIContainer container)
        {
            // Until this is called, SetDirty marks only the context and not the window.
            UIContainer = container;
        }

        /// <summary>Shows the flow's activities where they stood and its transitions as links.</summary>
        private void Build(ProcessFlowDefinition definition)
        {
            // Nodes are made first and kept by activity, so the second loop can find each
            // transition's ends. An activity with no matching ID in the definition makes First
            // throw, and a transition whose end activity has no node fails the dictionary lookup.
            var nodes = new Dictionary<Activity, CanvasNode>();
            foreach (Activity activity in Flow.Structure.OfType<Activity>())
            {
                ActivityDefinition activityDefinition = definition.Activities.First(a => a.ID == activity.ID);
                nodes[activity] = AddNode(activity, new PointF(activityDefinition.X, activityDefinition.Y));
            }
            foreach (Transition transition in Flow.Structure.OfType<Transition>())
            {
                // Port 0 on each side is used because AddNode gives every node exactly one input
                // and one output port.
                ICanvasLink link = Canvas.CreateLink(nodes[transition.FromActivity].OutputCanvasPorts[0], nodes[transition.ToActivity].InputCanvasPorts[0]);
                objects[link] = transition;
            }
        }

        private CanvasNode AddNode(Activity activity, PointF location)
        {
            // One input and one output port per node, so links in this flow attach only there.
            var descriptor = new CanvasActivityDescriptor
            {
                Name = activity.Name,
                InputPortSpecifications = new[] { new CanvasPortDescriptor() },
                OutputPortSpecifications = new[] { new CanvasPortDescriptor() }
            };
            var node = (CanvasNode)Canvas.CreateNode(descriptor);
            node.Painter = activity.ActivityPainter;
            // SetImage runs after the painter is assigned, so the image comes from the activity's
            // painter.
            node.SetImage();
            node.Location = location;
            Canvas.Add(node);
            // Registered after Canvas.Add and keyed by the node itself.
            objects[node] = activity;
            return node;
        }

        public bool CanDrop(DiagramView view, DragEventArgs dragEventArgs)
        {
            // Only palette entries that carry an ActivitySpec can be dropped, and nothing can be
            // dropped while the canvas is read-only.
            return dragEventArgs.Data.GetDataPresent(typeof(ActivitySpec)) && !Canvas.IsReadOnly;
        }

        /// <summary>Makes the activity of the dropped palette entry and its node where it was dropped.</summary>
        public ICanvasObject[] Drop(DiagramView view, DragEventArgs dragEventArgs)
        {
            var spec = (ActivitySpec)dragEventArgs.Data.GetData(typeof(ActivitySpec));
            // DragEventArgs gives screen coordinates. They are turned into client coordinates of
            // the view and then into document coordinates, which is where node locations live.
            PointF location = view.ConvertViewToDoc(view.PointToClient(new Point(dragEventArgs.X, dragEventArgs.Y)));
            return new ICanvasObject[] { AddActivity(spec.Name, location) };
        }

        /// <summary>Adds the named activity under a name no other activity of the flow holds, and draws it at the place.</summary>
        public CanvasNode AddActivity(string name, PointF location)
        {
            Activity activity = activityFactory.Create(name);
            // The new name is checked only against activity names, not against transitions.
            activity.Name = StageCopier.UniqueName(activity.Name, Flow.Structure.OfType<Activity>().Select(a => a.Name).ToList());
            Flow.Structure.Add(activity);
            // The flow is marked dirty before the node is drawn; AddNode itself never marks it.
            SetDirty(ChangeTypes.ObjectAddedOrRemoved);
            return AddNode(activity, location);
        }

        private bool Mine(IApplicationEvent applicationEvent)
        {
            // Every open context hears every canvas event, so the handlers act only on events
            // whose CanvasID is this canvas's ID. The cast throws for an event that is not an
            // AbstractDiagramEvent.
            return ((AbstractDiagramEvent)applicationEvent).CanvasID == Canvas.ID;
        }

        private void Changed(IApplicationEvent applicationEvent, ChangeTypes change)
        {
            if (Mine(applicationEvent))
            {
                SetDirty(change);
            }
        }

        private void SetDirty(ChangeTypes change)
        {
            Dirty = true;
            // Change kinds are OR-ed in, so after a link change and a rename DirtyType holds both;
            // nothing here clears them.
            DirtyType |= change;
            if (UIContainer != null)
            {
                UIContainer.Dirty = true;
            }
        }

        /// <summary>A link drawn from one activity to another becomes a simple transition.</summary>
        private void OnLinkCreated(IApplicationEvent applicationEvent)
        {
            var linkEvent = (LinkCreatedEvent)applicationEvent;
            // Links that are not an IGoLink are skipped, because their ports can't be read here.
            var link = linkEvent.CanvasLink as IGoLink;
            if (!Mine(applicationEvent) || link == null)
            {
                return;
            }
            // Both ends are looked up by the nodes of the link's ports, which must already be in
            // the map.
            var from = objects[(ICanvasObject)link.FromPort.Node] as Activity;
            var to = objects[(ICanvasObject)link.ToPort.Node] as Activity;
            // The new transition gets fresh metadata from the factory and this context's mediator.
            // It is added to the output list of its source and the input list of its target, then
            // to the structure.
            var transition = new Transition(transitionMetadataFactory.Create()) { EventMediator = EventMediator, FromActivity = from, ToActivity = to };
            from.OutputTransitions.Add(transition);
            to.InputTransitions.Add(transition);
            Flow.Structure.Add(transition);
            // Keyed by the event's link, the same object that was tested as an IGoLink above.
            objects[linkEvent.CanvasLink] = transition;
            SetDirty(ChangeTypes.LinksChanged);
        }

        private void OnObjectDeleted(IApplicationEvent applicationEvent)
        {
            var deleted = (ObjectDeletedEvent)applicationEvent;
            IProcessFlowObject flowObject;
            // Nodes and links both count as ObjectAddedOrRemoved. The Contains check means Remove
            // is only called for an object the structure still holds.
            if (Mine(applicationEvent) && deleted.CanvasObject != null && objects.TryGetValue(deleted.CanvasObject, out flowObject))
            {
                objects.Remove(deleted.CanvasObject);
                if (Flow.Structure.Contains(flowObject))
                {
                    Flow.Structure.Remove(flowObject);
                }
                SetDirty(ChangeTypes.ObjectAddedOrRemoved);
            }
        }

        private void OnObjectDoubleClicked(IApplicationEvent applicationEvent)
        {
            var clicked = (ObjectDoubleClickedEvent)applicationEvent;
            IProcessFlowObject flowObject;
            // Double-clicking an object that is not in the map does nothing.
            if (Mine(applicationEvent) && clicked.CanvasObject != null && objects.TryGetValue(clicked.CanvasObject, out flowObject))
            {
                ShowView(flowObject);
            }
        }

        /// <summary>Shows the settings of an activity or a transition (the editor handles the ShowNodeViewEvent).</summary>
        public void ShowView(IProcessFlowObject flowObject)
        {
            // Any other kind of flow object, and null, is ignored.
            if (flowObject is Activity)
            {
                ((Activity)flowObject).ShowView();
            }
            else if (flowObject is Transition)
            {
                ((Transition)flowObject).ShowView();
            }
        }

        /// <summary>The context menu of an activity or transition: its settings, or deleting the selection.</summary>
        private void OnObjectContextClicked(IApplicationEvent applicationEvent)
        {
            var clicked = (ObjectContextClickedEvent)applicationEvent;
            IProcessFlowObject flowObject;
            if (!Mine(applicationEvent) || clicked.CanvasObject == null || !objects.TryGetValue(clicked.CanvasObject, out flowObject))
            {
                return;
            }
            // When the event carries no multi-selection, the clicked object alone is the
            // selection.
            ICanvasObject[] selection = clicked.CanvasObjects ?? new[] { clicked.CanvasObject };
            // Settings always refers to the clicked object, even when several objects are
            // selected.
            var items = new List<ActionItem> { new ActionItem { Key = "Settings", Label = "Settings...", Painter = new DefaultPainter("edit.png"), ActionDelegate = () => ShowView(flowObject) } };
            if (!Canvas.IsReadOnly)
            {
                // Delete is offered only on an editable canvas, and it removes each selected
                // object through Canvas.Delete.
                items.Add(new ActionItem { Key = "Delete", Label = "Delete", Painter = new DefaultPainter("environment_delete.png"), ActionDelegate = () => Array.ForEach(selection, Canvas.Delete) });
            }
            Canvas.ShowContextMenu(items.ToArray(), clicked.ViewPoint);
        }

        private void OnObjectRenamed(IApplicationEvent applicationEvent)
        {
            var renamed = (ObjectRenamedEvent)applicationEvent;
            IProcessFlowObject flowObject;
            // A rename of an object that is not in the map is left alone.
            if (!Mine(applicationEvent) || !objects.TryGetValue(renamed.CanvasObject, out flowObject))
            {
                return;
            }
            // An empty name, or one another activity holds, is refused: the canvas keeps the old one.
            if (!renamed.CancelIfEmptyOrTaken(name => Flow.Structure.FindByName(name) != null) && flowObject is IViewable)
            {
                ((IViewable)flowObject).Name = renamed.NewName;
                SetDirty(ChangeTypes.ObjectRenamed);
            }
        }

        /// <summary>Whether the flow holds the viewable (an activity or transition of this flow).</summary>
        public bool Holds(IViewable viewable)
        {
            // A viewable that is not an IProcessFlowObject becomes null and is not found, because
            // the map never holds a null value.
            return objects.Values.Contains(viewable as IProcessFlowObject);
        }

        /// <summary>
        /// Called once the settings of one of its items have been saved: an activity that the server
        /// requires to be configured loses its unconfigured cue once it has settings.
        /// </summary>
        public void ViewSaved(IViewable viewable)
        {
            // Only an activity with a StatusPainter has its cue updated; anything else is only
            // marked dirty.
            var activity = viewable as Activity;
            var painter = activity == null ? null : activity.ActivityPainter as StatusPainter;
            if (painter != null)
            {
                var settings = activity.Metadata.ActivityWrapperModel.InnerModel as IActivitySettings;
                // Example: if the activity requires configuration and its settings are null or
                // empty, StageUnConfig is true. Once the settings hold text, or if configuration
                // isn't required, it is false.
                painter.StageUnConfig = activity.Metadata.ActivityInfo.Descriptor.ActivityMetadata.RequireConfig && (settings == null || string.IsNullOrEmpty(settings.Settings));
                activity.VisualCue.ActivityUnConfig = painter.StageUnConfig;
                // Every node mapped to the activity is redrawn so that the new cue shows.
                foreach (CanvasNode node in objects.Where(p => p.Value == activity).Select(p => p.Key).OfType<CanvasNode>())
                {
                    node.SetImage();
                }
            }
            // Marked dirty even when no cue changed.
            SetDirty(ChangeTypes.PropertiesChanged);
        }

        /// <summary>The flow as the server stores it, with each activity's place on the canvas.</summary>
        public override IFlowDefinition ToFlowDefinition()
        {
            var definition = new ProcessFlowDefinition();
            // The converter fills the definition from the flow, and the version and node positions
            // are added on top.
            converter.ConvertToDefinition(Flow, definition);
            definition.Version = Properties.Version;
            foreach (KeyValuePair<ICanvasObject, IProcessFlowObject> pair in objects.Where(p => p.Value is Activity))
            {
                // Each activity's node position goes into its definition. First throws if the
                // converter left an activity out; the cast holds because activity keys are always
                // nodes from AddNode.
                ActivityDefinition activityDefinition = definition.Activities.First(a => a.ID == pair.Value.ID);
                PointF location = ((CanvasNode)pair.Key).Location;
                activityDefinition.X = location.X;
                activityDefinition.Y = location.Y;
            }
            return definition;
        }

        /// <summary>Lets the user choose the flow's notifications.</summary>
        public override void EditNotifications()
        {
            // Marked dirty only when the dialog reports a change; Cancel leaves the flag as it
            // was.
            if (NotificationsDialog.Edit(CommonEditorDialogFactory, (ProcessFlowMetadata)Flow.Metadata))
            {
                SetDirty(ChangeTypes.NotificationPropertiesChanged);
            }
        }

        public override bool Validate(bool showVerifyOkDialog)
        {
            // No path is given, so no validation row is singled out.
            return Validate(showVerifyOkDialog, null);
        }

        /// <summary>
        /// The server checks the flow: the Validation pane shows the result, with the path's row
        /// active, and the failing activities their error cue.
        /// </summary>
        public override bool Validate(bool showVerifyOkDialog, string path)
        {
            // The server checks the definition rebuilt from the current canvas, unsaved edits
            // included. Without a FlowID, the pane names the flow "The process flow".
            var results = new FlowValidationResults(FlowID, ServiceFacade.Instance.ProcessflowService.ValidateProcessFlow((ProcessFlowDefinition)ToFlowDefinition()));
            ValidationDisplay.Show(ValidationPane, results, path, showVerifyOkDialog, FlowID ?? "The process flow");
            // The cues are updated from the same results on every call, whether validation passed
            // or not.
            UpdateVisualCue(results);
            return results.Success;
        }

        /// <summary>Runs the flow on the server once it validates; a flow that doesn't is not run, and the user is told why.</summary>
        public override RunResults Run()
        {
            var results = new RunResults { IsProcessFlow = true };
            // Validation runs first, without the success dialog. On failure the results are
            // returned with Success unset and no execution ID.
            if (!Validate(false))
            {
                MessageBox.Show(string.Format("{0} is not valid and was not run: the Validation pane lists its errors.", FlowID ?? "The process flow"), "Run", MessageButtons.OK, MessageIcon.Warning);
                return results;
            }
            try
            {
                // The definition is rebuilt again for the run. Only InvalidOperationException is
                // caught and shown; any other exception leaves this method.
                results.ExecutionID = ServiceFacade.Instance.ProcessflowService.RunProcessFlow((ProcessFlowDefinition)ToFlowDefinition());
                results.Success = true;
            }
            catch (InvalidOperationException e)
            {
                MessageBox.Show(e.Message, "Run", MessageButtons.OK, MessageIcon.Error);
            }
            return results;
        }

        /// <summary>The toolbox shows the activities while a process flow is edited.</summary>
        public override void OnGainedFocus()
        {
            // FlowEditorForm calls this when its window is activated.
            EventMediator.FireEvent(new Events.ToolboxControlFilterEvent());
        }

        public override IFlowProperties GetFlowProperties()
        {
            // Returns the same live object that ReadMetadata fills and ToFlowDefinition reads the
            // version from.
            return Properties;
        }

        /// <summary>Web-service options belong to dataflows.</summary>
        public override void EditWebServiceOptions()
        {
            // Always throws NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>Asks for the editor to export the stored flow.</summary>
        public override void Export()
        {
            // Only the ID and the flow type travel with the event; its handler does the export.
            EventMediator.FireEvent(new ExportEvent(FlowID, FlowTypes.Flow.ProcessFlow));
        }

        /// <summary>
        /// These setters discard the pane; validation results go to ValidationPane.
        /// </summary>
        public override DockablePaneBase AnalysisControlPane
        {
            set { }
        }

        public override DockablePaneBase InspectControlPane
        {
            set { }
        }

        public override DockablePaneBase ValidateControlPane
        {
            set { }
        }

        /// <summary>Each activity with an error gets the error cue, and the others lose it.</summary>
        public override void UpdateVisualCue(FlowValidationResults validationResults)
        {
            // Only errors of type Stage count, and they are matched to activities by comparing the
            // error label with the activity's name.
            var failing = new HashSet<string>(validationResults.ValidationErrors.Where(e => e.ErrorType == validationErrorType.Stage).Select(e => e.Label));
            foreach (KeyValuePair<ICanvasObject, IProcessFlowObject> pair in objects.Where(p => p.Value is Activity && p.Key is CanvasNode))
            {
                var painter = ((Activity)pair.Value).ActivityPainter as StatusPainter;
                // Example: a painter with StageError false whose activity's name is among the
                // failing labels flips to true, and its node is redrawn. A painter already in the
                // right state is left untouched, so its node is not redrawn.
                if (painter != null && painter.StageError != failing.Contains(((Activity)pair.Value).Name))
                {
                    painter.StageError = !painter.StageError;
                    ((CanvasNode)pair.Key).SetImage();
                }
            }
        }

        /// <summary>Selects the link of the transition with the label or ID.</summary>
        public void SelectChannel(string label)
        {
            // A transition matches by its name or its ID, and the first match in map order wins.
            // With no match, the current selection stays.
            ICanvasObject link = objects.Where(p => p.Value is Transition && (((IViewable)p.Value).Name == label || p.Value.ID == label)).Select(p => p.Key).FirstOrDefault();
            if (link != null)
            {
                Canvas.ClearSelection();
                Canvas.SetSelection(link);
            }
        }

        /// <summary>Shows the settings of the transition with the label or ID.</summary>
        public void ShowSelectChannelView(string label)
        {
            // Same match as SelectChannel, over the flow objects rather than their links.
            IProcessFlowObject transition = objects.Values.FirstOrDefault(o => o is Transition && (((IViewable)o).Name == label || o.ID == label));
            if (transition != null)
            {
                ShowView(transition);
            }
        }

        public override void SelectNode(string label)
        {
            // Matching by label is left to the canvas.
            Canvas.SelectNode(label);
        }

        public override void ShowSelectNodeView(string label)
        {
            // Looked up by name across the whole structure, so a transition with that name is
            // shown too.
            IProcessFlowObject flowObject = Flow.Structure.FindByName(label);
            if (flowObject != null)
            {
                ShowView(flowObject);
            }
        }

        public override void Dispose()
        {
            // The canvas goes with the window that holds it.
            eventHelper.Dispose();
            Flow.Dispose();
        }
    }
}
