using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.ApplicationShell.Docking;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.Clipboard;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.EmbeddedFlow;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.InspectionPoint;
using Elvizo.IXNEDEX.Dataflows.BuiltIns;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Dataflows.Events;
using Elvizo.IXNEDEX.Managers.Views;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Canvas;
using Elvizo.IXNEDEX.Dataflows.Channels;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Events;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.NodeSpecs;
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Properties;
using Elvizo.IXNEDEX.Common.Applications.Editing.Flows.Validation;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.Controls.Canvas.DragDrop;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.Dataflows.Conversion;
using Elvizo.IXNEDEX.Dataflows.Reports;
using Elvizo.IXNEDEX.Flows.FlowAccess;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.CM;
using Elvizo.IXNEDEX.Common.Applications.Editing.Events;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.SAL.Services;
using Infragistics.Win.UltraWinDock;
using Northwoods.Go;
using MessageBox = Elvizo.IXNEDEX.CM.MessageBox;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing
{
    // The namespace Common.Applications.Dataflow (of the preview types) hides the model's Dataflow here.
    using Dataflow = Elvizo.IXNEDEX.Dataflows.Dataflow;

    /// <summary>
    /// One open dataflow: its model and its canvas kept in step through its controller. Stages,
    /// reports and the built-in input and output dropped from the toolbox join the flow; a link
    /// drawn from an output port to an input port becomes a channel; deleting on the canvas
    /// removes them from the flow.
    /// </summary>
    public class DataflowEditingContext : EditingContext, IDropStrategy
    {
        private readonly DataflowConverter converter;
        private readonly ChannelFactory channelFactory;
        private readonly EventHelper eventHelper;
        private bool grouping;

        public DataflowEditingContext(Dataflow dataflow, DataflowConverter converter, ChannelFactory channelFactory, IEventMediator eventMediator, IFlowAccessMode accessMode)
            : this(dataflow, null, converter, channelFactory, eventMediator, accessMode)
        {
        }

        /// <summary>An embedded flow's context, within the context of the flow that holds it.</summary>
        public DataflowEditingContext(Dataflow dataflow, DataflowEditingContext root, DataflowConverter converter, ChannelFactory channelFactory, IEventMediator eventMediator, IFlowAccessMode accessMode)
        {
            Root = root;
            Properties = root == null ? new FlowProperties() : root.Properties;
            this.converter = converter;
            this.channelFactory = channelFactory;
            AccessMode = accessMode;
            var view = new DiagramView { DropStrategies = new IDropStrategy[] { this } };
            var canvas = new CanvasControl(new Diagram(view)) { EventMediator = eventMediator, Dock = DockStyle.Fill };
            Controller = new DataflowController(dataflow, root == null ? null : root.Dataflow, canvas);
            eventHelper = new EventHelper(new IEventSubscription[]
            {
                new EventSubscription(typeof(LinkCreatedEvent), OnLinkCreated),
                new EventSubscription(typeof(ObjectDeletedEvent), OnObjectDeleted),
                new EventSubscription(typeof(ObjectDoubleClickedEvent), OnObjectDoubleClicked),
                new EventSubscription(typeof(ObjectRenamedEvent), OnObjectRenamed),
                new EventSubscription(typeof(ObjectMovedEvent), e => Changed(e, ChangeTypes.None)),
                new EventSubscription(typeof(ObjectContextClickedEvent), OnObjectContextClicked),
                new EventSubscription(typeof(CanvasContextClickedEvent), OnCanvasContextClicked),
                new EventSubscription(typeof(RemoveNodeEvent), e => Delete(((RemoveNodeEvent)e).Node)),
                new EventSubscription(typeof(ReportNodeRemovedEvent), e => Delete(((ReportNodeRemovedEvent)e).ReportNode)),
                new EventSubscription(typeof(RemoveChannelEvent), e => Delete(((RemoveChannelEvent)e).Channel)),
                new EventSubscription(typeof(NewEmbeddedFlowEvent), OnNewEmbeddedFlow),
                new EventSubscription(typeof(InspectionPointAddEvent), e => AddInspectionPoint(((InspectionPointAddEvent)e).Channel)),
                new EventSubscription(typeof(RemoveInspectionPointEvent), e => RemoveInspectionPoint(((RemoveInspectionPointEvent)e).InspectionPoint)),
                new EventSubscription(typeof(InspectionPointRenameEvent), OnInspectionPointRenamed),
                new EventSubscription(typeof(ObjectMoveEvent), OnInspectionPointMove)
            });
            EventMediator = eventMediator;
            eventMediator.FireEvent(new BeforeOpenDataflowEvent());
            foreach (IDataflowNode node in dataflow.Structure.Nodes)
            {
                DataflowCanvasBuilder.AddNode(Controller, node, ((AbstractDataflowNode)node).Location);
            }
            foreach (Report report in dataflow.Reports.Nodes)
            {
                DataflowCanvasBuilder.AddNode(Controller, report, report.Location);
            }
            foreach (Channel channel in dataflow.Structure.Channels)
            {
                DataflowCanvasBuilder.AddChannel(Controller, channel);
            }
            eventMediator.FireEvent(new AfterOpenDataflowEvent());
            canvas.IsReadOnly = !accessMode.Allows(FlowPermissions.Modify);
        }

        /// <summary>Gives the context menus of the canvas and its objects.</summary>
        public ContextMenuProvider ContextMenuProvider { get; set; }

        public DataflowController Controller { get; private set; }

        /// <summary>For an embedded flow, the context of the flow that holds it, which is saved for it.</summary>
        public DataflowEditingContext Root { get; private set; }

        public Dataflow Dataflow
        {
            get { return Controller.Dataflow; }
        }

        public CanvasControl Canvas
        {
            get { return Controller.Canvas; }
        }

        public IFlowAccessMode AccessMode { get; private set; }

        /// <summary>The Data inspection pane's controller of this flow (an embedded flow's, the flow holding it); null without the pane.</summary>
        public InspectionViewController InspectionController { get; set; }

        /// <summary>The Validation pane, whose viewer shows the results of <see cref="Validate(bool)"/>.</summary>
        public IDockPane ValidationPane { get; set; }

        /// <summary>The flow's version and who created and changed it when (an embedded flow's are those of the flow holding it).</summary>
        public FlowProperties Properties { get; private set; }

        /// <summary>Takes the metadata of the flow as the server stored it.</summary>
        public void ReadMetadata(DataflowDefinition definition)
        {
            Properties.Read(definition.Version, definition.CreatedBy, definition.CreatedDate, definition.LastModifiedBy, definition.LastModifiedDate);
        }

        public override IEventMediator EventMediator
        {
            get { return eventHelper.EventMediator; }
            set { eventHelper.EventMediator = value; }
        }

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
            get { return Dataflow.Metadata.ID; }
            set { Dataflow.Metadata.ID = value; }
        }

        public override bool NewFlow { get; set; }

        public override bool Dirty { get; set; }

        public override ChangeTypes DirtyType { get; set; }

        public void SetUIContainer(IFlowUIContainer container)
        {
            UIContainer = container;
        }

        public bool CanDrop(DiagramView view, DragEventArgs dragEventArgs)
        {
            return !Canvas.IsReadOnly && (dragEventArgs.Data.GetDataPresent(typeof(StageSpec)) || dragEventArgs.Data.GetDataPresent(typeof(ReportSpec)) || dragEventArgs.Data.GetDataPresent(typeof(BuiltInSpec)));
        }

        /// <summary>Makes the stage, report or built-in of the dropped palette entry and its node where it was dropped.</summary>
        public ICanvasObject[] Drop(DiagramView view, DragEventArgs dragEventArgs)
        {
            PointF location = view.ConvertViewToDoc(view.PointToClient(new Point(dragEventArgs.X, dragEventArgs.Y)));
            var stage = dragEventArgs.Data.GetData(typeof(StageSpec)) as StageSpec;
            var report = dragEventArgs.Data.GetData(typeof(ReportSpec)) as ReportSpec;
            var builtIn = dragEventArgs.Data.GetData(typeof(BuiltInSpec)) as BuiltInSpec;
            AbstractDataflowNode node = stage != null ? converter.CreateStage(stage.Name)
                : report != null ? (AbstractDataflowNode)converter.CreateReport(report.Name)
                : converter.CreateBuiltIn(builtIn.IsInput, builtIn.Name);
            return new ICanvasObject[] { Add(node, location) };
        }

        /// <summary>Adds a node to the flow (a report to its reports) under a name no other node holds, and draws it at the place.</summary>
        public CanvasNode Add(AbstractDataflowNode node, PointF location)
        {
            node.Name = StageCopier.UniqueName(node.Name, NodeNames());
            if (node is Report)
            {
                Dataflow.Reports.Add((Report)node);
            }
            else
            {
                Dataflow.Structure.AddNode(node);
            }
            SetDirty(ChangeTypes.ObjectAddedOrRemoved);
            CanvasNode canvasNode = DataflowCanvasBuilder.AddNode(Controller, node, location);
            EventMediator.FireEvent(new DocumentNodeAddedEvent(node, null));
            return canvasNode;
        }

        /// <summary>Deletes a node, report or channel of this flow from the canvas, which takes it out of the flow.</summary>
        private void Delete(object modelObject)
        {
            ICanvasObject canvasObject = Controller.ModelViewAssociation.GetAssociatedCanvasObject(modelObject);
            if (canvasObject != null)
            {
                Canvas.Delete(canvasObject);
            }
        }

        /// <summary>The context menu of a node, report, channel or of the selection; its entries may change the flow.</summary>
        private void OnObjectContextClicked(IApplicationEvent applicationEvent)
        {
            var clicked = (ObjectContextClickedEvent)applicationEvent;
            if (Mine(applicationEvent) && ContextMenuProvider != null)
            {
                object target = clicked.CanvasObjects != null && clicked.CanvasObjects.Length > 1
                    ? clicked.CanvasObjects
                    : Controller.ModelViewAssociation.GetAssociatedModelObject(clicked.CanvasObject);
                ShowContextMenu(target, clicked.ViewPoint);
            }
        }

        /// <summary>The context menu of the canvas itself, at the point clicked (where a paste goes).</summary>
        private void OnCanvasContextClicked(IApplicationEvent applicationEvent)
        {
            var clicked = (CanvasContextClickedEvent)applicationEvent;
            if (Mine(applicationEvent) && ContextMenuProvider != null)
            {
                Canvas.PointClicked = Point.Round(clicked.DocPoint);
                ShowContextMenu(Canvas, clicked.ViewPoint);
            }
        }

        private void ShowContextMenu(object target, Point viewPoint)
        {
            IActionable actionable = target == null ? null : ContextMenuProvider.GetActionable(target, Controller);
            if (actionable != null)
            {
                MarkDirtyAfter(actionable.Actions);
                Canvas.ShowContextMenu(actionable.Actions, viewPoint);
            }
        }

        /// <summary>
        /// A menu entry may change the flow (paste, group, ungroup): when it has added or removed
        /// nodes or channels, the flow is marked changed and the document tree drawn again.
        /// Inspection points are not part of the flow.
        /// </summary>
        private void MarkDirtyAfter(IEnumerable<ActionItem> items)
        {
            Func<object[]> objects = () => Dataflow.Structure.Nodes.Cast<object>().Concat(Dataflow.Structure.Channels).Concat(Dataflow.Reports.Nodes).ToArray();
            foreach (ActionItem item in items ?? new ActionItem[0])
            {
                ActionHandler action = item.ActionDelegate;
                if (action != null && (item.Key == null || !item.Key.Contains("InspectionPoint")))
                {
                    item.ActionDelegate = () =>
                    {
                        object[] before = objects();
                        action();
                        if (!before.SequenceEqual(objects()))
                        {
                            SetDirty(ChangeTypes.ObjectAddedOrRemoved);
                            EventMediator.FireEvent(new UpdateDocumentTreeEvent(Controller));
                        }
                    };
                }
                MarkDirtyAfter(item.ActionItems);
            }
        }

        private bool Mine(IApplicationEvent applicationEvent)
        {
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
            DirtyType |= change;
            if (UIContainer != null)
            {
                UIContainer.Dirty = true;
            }
            if (InspectionController != null)
            {
                InspectionController.MarkInspectionDataStale();
            }
            if (Root != null)
            {
                Root.SetDirty(change);
            }
        }

        /// <summary>A link drawn from an output port to an input port becomes a channel between the two ports.</summary>
        private void OnLinkCreated(IApplicationEvent applicationEvent)
        {
            var linkEvent = (LinkCreatedEvent)applicationEvent;
            var link = linkEvent.CanvasLink as IGoLink;
            if (!Mine(applicationEvent) || link == null)
            {
                return;
            }
            var from = Controller.ModelViewAssociation.GetAssociatedModelObject((ICanvasObject)link.FromPort) as IDataflowPort;
            var to = Controller.ModelViewAssociation.GetAssociatedModelObject((ICanvasObject)link.ToPort) as IDataflowPort;
            Channel channel = channelFactory.CreateChannel(from, to);
            Dataflow.Structure.AddChannel(channel);
            Controller.ModelViewAssociation.AddAssociation(linkEvent.CanvasLink, channel);
            SetDirty(ChangeTypes.DataflowChannelAddedOrRemoved);
        }

        /// <summary>A node or link deleted on the canvas leaves the flow; a node's channels go with it.</summary>
        private void OnObjectDeleted(IApplicationEvent applicationEvent)
        {
            var deleted = (ObjectDeletedEvent)applicationEvent;
            if (!Mine(applicationEvent) || deleted.CanvasObject == null || grouping)
            {
                return;
            }
            object model = Controller.ModelViewAssociation.GetAssociatedModelObject(deleted.CanvasObject);
            var channel = model as Channel;
            var node = model as IDataflowNode;
            var point = model as InspectionPoint;
            if (point != null)
            {
                Controller.ModelViewAssociation.RemoveAssociation((ICanvasInspectionPoint)deleted.CanvasObject, point);
                if (InspectionController != null)
                {
                    InspectionController.OnInspectionPointDeleted(deleted.CanvasObject);
                }
                return;
            }
            if (channel != null)
            {
                RemoveChannel(channel, deleted.CanvasObject as ICanvasLink);
            }
            else if (node != null)
            {
                foreach (Channel attached in Dataflow.Structure.Channels.Where(c => node.InputPorts.Concat(node.OutputPorts).Contains(c.FromPort) || node.InputPorts.Concat(node.OutputPorts).Contains(c.ToPort)).ToList())
                {
                    RemoveChannel(attached, Controller.ModelViewAssociation.GetAssociatedCanvasObject(attached) as ICanvasLink);
                }
                if (node is Report)
                {
                    Dataflow.Reports.Remove((Report)node);
                }
                else
                {
                    Dataflow.Structure.RemoveNode(node);
                }
                Controller.ModelViewAssociation.RemoveAssociation((ICanvasNode)deleted.CanvasObject, node);
                EventMediator.FireEvent(new DocumentNodeDeletedEvent((IViewable)node, null));
            }
            else
            {
                return;
            }
            SetDirty(ChangeTypes.ObjectAddedOrRemoved);
        }

        private void RemoveChannel(Channel channel, ICanvasLink link)
        {
            Dataflow.Structure.RemoveChannel(channel);
            if (channel.FromPort != null && channel.FromPort.Channel == channel)
            {
                channel.FromPort.Channel = null;
            }
            if (channel.ToPort != null && channel.ToPort.Channel == channel)
            {
                channel.ToPort.Channel = null;
            }
            if (link != null)
            {
                Controller.ModelViewAssociation.RemoveAssociation(link, channel);
            }
        }

        private void OnObjectDoubleClicked(IApplicationEvent applicationEvent)
        {
            var clicked = (ObjectDoubleClickedEvent)applicationEvent;
            if (!Mine(applicationEvent))
            {
                return;
            }
            object model = Controller.ModelViewAssociation.GetAssociatedModelObject(clicked.CanvasObject);
            if (model is AbstractDataflowNode)
            {
                ((AbstractDataflowNode)model).ShowView();
            }
            else if (model is Channel)
            {
                ((Channel)model).ShowView();
            }
        }

        /// <summary>The names of the flow's nodes and reports.</summary>
        private HashSet<string> NodeNames()
        {
            return new HashSet<string>(Dataflow.Structure.Nodes.OfType<AbstractDataflowNode>().Concat(Dataflow.Reports.Nodes).Select(n => n.Name));
        }

        /// <summary>The names of the inspection points on the canvas.</summary>
        private List<string> PointNames()
        {
            return Canvas.CanvasObjects.OfType<CanvasInspectionPoint>().Select(p => Controller.ModelViewAssociation.GetAssociatedModelObject(p)).OfType<InspectionPoint>().Select(p => p.Name).ToList();
        }

        /// <summary>A node takes its new name, unless the name is empty or another node holds it: then the canvas keeps the old one.</summary>
        private void OnObjectRenamed(IApplicationEvent applicationEvent)
        {
            var renamed = (ObjectRenamedEvent)applicationEvent;
            var node = Mine(applicationEvent) ? Controller.ModelViewAssociation.GetAssociatedModelObject(renamed.CanvasObject) as AbstractDataflowNode : null;
            if (node != null && !renamed.CancelIfEmptyOrTaken(NodeNames().Contains))
            {
                node.Name = renamed.NewName;
                SetDirty(ChangeTypes.ObjectRenamed);
            }
        }

        /// <summary>
        /// Groups the selected stages into an embedded flow: the stages and the channels between them
        /// move into the embedded stage's flow; each port of the group that is unlinked or linked from
        /// outside becomes a port of the embedded stage, in the order of the group's nodes, joined to
        /// the inner port by an internal channel, and an outside channel moves onto it.
        /// </summary>
        private void OnNewEmbeddedFlow(IApplicationEvent applicationEvent)
        {
            var grouped = (NewEmbeddedFlowEvent)applicationEvent;
            if (grouped.CanvasId != Canvas.ID)
            {
                return;
            }
            var builder = new EmbeddedFlowBuilder();
            List<ICanvasObject> ordered = builder.OrderCanvasObjects(grouped.CanvasObjects);
            var inputNodes = new List<ICanvasNode>();
            var outputNodes = new List<ICanvasNode>();
            builder.GetInputOutput(ordered, inputNodes, outputNodes);
            Func<ICanvasObject, AbstractDataflowNode> model = o => (AbstractDataflowNode)Controller.ModelViewAssociation.GetAssociatedModelObject(o);
            List<CanvasNode> canvasNodes = ordered.OfType<CanvasNode>().ToList();
            List<AbstractDataflowNode> nodes = canvasNodes.Select(model).ToList();
            Func<IDataflowPort, bool> inside = port => port != null && nodes.Contains(port.DataflowNode as AbstractDataflowNode);
            List<IDataflowPort> inputs = inputNodes.SelectMany(n => model(n).InputPorts).Where(p => p.Channel == null || !inside(p.Channel.FromPort)).ToList();
            List<IDataflowPort> outputs = outputNodes.SelectMany(n => model(n).OutputPorts).Where(p => !p.IsReport && !p.IsOptional && (p.Channel == null || !inside(p.Channel.ToPort))).ToList();
            List<Channel> inner = Dataflow.Structure.Channels.Where(c => inside(c.FromPort) && inside(c.ToPort)).ToList();

            var child = new Dataflow();
            child.Metadata.DataflowType = Dataflow.Metadata.DataflowType;
            string name = "EmbeddedFlow";
            for (int i = 1; Dataflow.Structure.Nodes.OfType<AbstractDataflowNode>().Any(n => n.Name == name); i++)
            {
                name = "EmbeddedFlow" + i;
            }
            Stage embedded = converter.CreateEmbeddedStage(name, child, inputs.Count, outputs.Count);
            KeepLocations();
            foreach (AbstractDataflowNode node in nodes)
            {
                Dataflow.Structure.RemoveNode(node);
                child.Structure.AddNode(node);
            }
            foreach (Channel channel in inner)
            {
                Dataflow.Structure.RemoveChannel(channel);
                child.Structure.AddChannel(channel);
            }
            var outer = new List<Channel>();
            for (int i = 0; i < inputs.Count; i++)
            {
                Channel from = (Channel)inputs[i].Channel;
                if (from != null)
                {
                    from.ToPort = embedded.InputPorts[i];
                    outer.Add(from);
                }
                child.Structure.AddChannel(channelFactory.CreateChannel(embedded.InputPorts[i], inputs[i], true));
            }
            for (int i = 0; i < outputs.Count; i++)
            {
                Channel to = (Channel)outputs[i].Channel;
                if (to != null)
                {
                    to.FromPort = embedded.OutputPorts[i];
                    outer.Add(to);
                }
                child.Structure.AddChannel(channelFactory.CreateChannel(outputs[i], embedded.OutputPorts[i], true));
            }

            // The canvas is drawn again from the flow; the deletions it reports don't change the flow.
            grouping = true;
            try
            {
                Canvas.Clear();
            }
            finally
            {
                grouping = false;
            }
            Controller.ModelViewAssociation.Clear();
            Dataflow.Structure.AddNode(embedded);
            embedded.Location = new PointF(canvasNodes.Min(n => n.Location.X), canvasNodes.Min(n => n.Location.Y));
            Redraw();
            SetDirty(ChangeTypes.ObjectAddedOrRemoved);
            EventMediator.FireEvent(new EmbeddedFlowCreatedEvent(name));
        }

        /// <summary>Draws the flow's nodes where they stood, its reports and its channels on the (cleared) canvas.</summary>
        private void Redraw()
        {
            foreach (AbstractDataflowNode node in Dataflow.Structure.Nodes.OfType<AbstractDataflowNode>().Concat(Dataflow.Reports.Nodes))
            {
                DataflowCanvasBuilder.AddNode(Controller, node, node.Location);
            }
            foreach (Channel channel in Dataflow.Structure.Channels)
            {
                DataflowCanvasBuilder.AddChannel(Controller, channel);
            }
        }

        /// <summary>Puts an inspection point on a channel of this flow, near the channel's start.</summary>
        private void AddInspectionPoint(Channel channel)
        {
            var link = Controller.ModelViewAssociation.GetAssociatedCanvasObject(channel) as ICanvasLink;
            if (link == null)
            {
                return;
            }
            List<string> names = PointNames();
            var point = new InspectionPoint { Name = StageCopier.UniqueName("Inspection Point " + (names.Count + 1), names) };
            var canvasPoint = new CanvasInspectionPoint(link, false, point.Name, EventMediator);
            canvasPoint.Initialize();
            Canvas.Add(canvasPoint);
            Controller.ModelViewAssociation.AddAssociation(canvasPoint, point);
            if (InspectionController != null)
            {
                InspectionController.OnInspectionPointAdded(canvasPoint, channel);
            }
        }

        /// <summary>Takes the point off the canvas; the canvas's deletion takes it out of the Data inspection pane.</summary>
        private void RemoveInspectionPoint(InspectionPoint point)
        {
            var canvasPoint = Controller.ModelViewAssociation.GetAssociatedCanvasObject(point) as CanvasInspectionPoint;
            if (canvasPoint != null)
            {
                Canvas.Delete(canvasPoint);
            }
        }

        /// <summary>A point takes its new name, unless the name is empty or another point of the flow holds it: then the canvas keeps the old one.</summary>
        private void OnInspectionPointRenamed(IApplicationEvent applicationEvent)
        {
            var renamed = (InspectionPointRenameEvent)applicationEvent;
            var point = Mine(applicationEvent) ? Controller.ModelViewAssociation.GetAssociatedModelObject(renamed.CanvasObject) as InspectionPoint : null;
            if (point != null && !renamed.CancelIfEmptyOrTaken(PointNames().Contains))
            {
                point.Name = renamed.NewName;
                if (InspectionController != null)
                {
                    InspectionController.OnInspectionPointRenamed(renamed.OldName, renamed.NewName);
                }
            }
        }

        /// <summary>
        /// An inspection point dropped on a channel moves to the end of the channel that is nearer;
        /// dropped elsewhere it stays where it was.
        /// </summary>
        private void OnInspectionPointMove(IApplicationEvent applicationEvent)
        {
            var move = (ObjectMoveEvent)applicationEvent;
            var canvasPoint = Mine(applicationEvent) ? move.CanvasObject as CanvasInspectionPoint : null;
            if (canvasPoint == null)
            {
                return;
            }
            move.Cancel = true;
            var algorithms = new CanvasAlgorithms();
            ICanvasLink link = Canvas.CanvasObjects.OfType<ICanvasLink>().FirstOrDefault(l => algorithms.IsInRegion(move.NewLocation, l));
            var channel = link == null ? null : Controller.ModelViewAssociation.GetAssociatedModelObject(link) as Channel;
            if (channel == null)
            {
                return;
            }
            PointF input = algorithms.GetInspectionPointPosition(link, true);
            PointF output = algorithms.GetInspectionPointPosition(link, false);
            bool isInput = Distance(move.NewLocation, input) < Distance(move.NewLocation, output);
            canvasPoint.Move(link, isInput);
            if (InspectionController != null)
            {
                InspectionController.OnInpsectionPointMoved(canvasPoint, channel);
            }
        }

        private static double Distance(PointF a, PointF b)
        {
            return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }

        /// <summary>
        /// Inspects the flow (an embedded flow's, the flow holding it) on the server: the Data
        /// inspection pane shows the records that passed its inspection points.
        /// </summary>
        public void Inspect()
        {
            if (Root != null)
            {
                Root.Inspect();
                return;
            }
            if (InspectionController == null)
            {
                return;
            }
            string[] inputs = Dataflow.Structure.Nodes.OfType<Input>().Select(i => i.Name).ToArray();
            InspectionController.RunInpsection(new WebServiceProxies.Dataflow.DataflowDefinition
            {
                id = FlowID,
                inputs = inputs.Length == 0 ? null : inputs,
                definition = (DataflowDefinition)ToFlowDefinition()
            }, null);
        }

        /// <summary>Whether the node or channel belongs to this flow.</summary>
        public bool Holds(object modelObject)
        {
            return Controller.ModelViewAssociation.IsAssociatedModelObject(modelObject);
        }

        /// <summary>Called once the settings of one of its nodes or channels have been saved.</summary>
        public void ViewSaved(object modelObject)
        {
            SetDirty(ChangeTypes.PropertiesChanged);
        }

        /// <summary>The flow as the server stores it, with each node's place on the canvas.</summary>
        public override IFlowDefinition ToFlowDefinition()
        {
            KeepLocations();
            DataflowDefinition definition = converter.ToDefinition(Dataflow);
            if (Root == null)
            {
                definition.Version = Properties.Version;
            }
            return definition;
        }

        /// <summary>Each node of the flow keeps the place of its node on the canvas.</summary>
        private void KeepLocations()
        {
            foreach (AbstractDataflowNode node in Dataflow.Structure.Nodes.OfType<AbstractDataflowNode>().Concat(Dataflow.Reports.Nodes))
            {
                var canvasNode = Controller.ModelViewAssociation.GetAssociatedCanvasObject(node) as CanvasNode;
                if (canvasNode != null)
                {
                    node.Location = canvasNode.Location;
                }
            }
        }

        /// <summary>The toolbox shows the palettes of this flow's type.</summary>
        public override void OnGainedFocus()
        {
            if (InspectionController != null)
            {
                InspectionController.OnGainedFocus(true);
            }
            EventMediator.FireEvent(new ToolboxControlFilterEvent(Dataflow.Metadata.DataflowType));
            EventMediator.FireEvent(new UpdateDocumentTreeEvent(Controller));
        }

        public override void SelectNode(string label)
        {
            Canvas.SelectNode(label);
        }

        public override void ShowSelectNodeView(string label)
        {
            AbstractDataflowNode node = Dataflow.Structure.Nodes.OfType<AbstractDataflowNode>().FirstOrDefault(n => n.Name == label);
            if (node != null)
            {
                node.ShowView();
            }
        }

        public override bool Validate(bool showVerifyOkDialog)
        {
            return Validate(showVerifyOkDialog, null);
        }

        /// <summary>
        /// The server checks the flow (an embedded flow's, the flow holding it): the Validation pane
        /// shows the result, with the path's row active, and the failing stages their error cue.
        /// </summary>
        public override bool Validate(bool showVerifyOkDialog, string path)
        {
            if (Root != null)
            {
                return Root.Validate(showVerifyOkDialog, path);
            }
            var results = new FlowValidationResults(FlowID, ServiceFacade.Instance.DataFlowService.ValidateDataflow((DataflowDefinition)ToFlowDefinition()));
            ValidationDisplay.Show(ValidationPane, results, path, showVerifyOkDialog, FlowID ?? "The dataflow");
            UpdateVisualCue(results);
            return results.Success;
        }

        /// <summary>Runs the flow on the server once it validates; a flow that doesn't is not run, and the user is told why.</summary>
        public override RunResults Run()
        {
            if (Root != null)
            {
                return Root.Run();
            }
            var results = new RunResults();
            if (!Validate(false))
            {
                MessageBox.Show(string.Format("{0} is not valid and was not run: the Validation pane lists its errors.", FlowID ?? "The dataflow"), "Run", MessageButtons.OK, MessageIcon.Warning);
                return results;
            }
            try
            {
                results.ExecutionID = ServiceFacade.Instance.DataFlowService.RunDataflow((DataflowDefinition)ToFlowDefinition());
                results.Success = true;
            }
            catch (InvalidOperationException e)
            {
                MessageBox.Show(e.Message, "Run", MessageButtons.OK, MessageIcon.Error);
            }
            return results;
        }

        public override IFlowProperties GetFlowProperties()
        {
            return Properties;
        }

        /// <summary>Notifications belong to process flows.</summary>
        public override void EditNotifications()
        {
            throw new NotSupportedException();
        }

        public override void EditWebServiceOptions()
        {
            throw new NotSupportedException("The web-service options of a dataflow are not offered yet.");
        }

        /// <summary>Asks for the editor to export the stored flow (an embedded flow's, the flow holding it).</summary>
        public override void Export()
        {
            EventMediator.FireEvent(new ExportEvent(Root == null ? FlowID : Root.FlowID, FlowTypes.Flow.Dataflow));
        }

        public override DockablePaneBase AnalysisControlPane
        {
            set { }
        }

        public override DockablePaneBase InspectControlPane
        {
            set
            {
                if (InspectionController != null)
                {
                    InspectionController.InspectControlPane = value;
                }
            }
        }

        public override DockablePaneBase ValidateControlPane
        {
            set { }
        }

        /// <summary>
        /// Each stage or report with an error (an embedded flow's stage for the errors within it)
        /// gets the error cue, and the others lose it.
        /// </summary>
        public override void UpdateVisualCue(FlowValidationResults validationResults)
        {
            var failing = new HashSet<string>(validationResults.ValidationErrors.Where(e => e.ErrorType == validationErrorType.Stage)
                .Select(e => e.Flow == "/" ? e.Label : e.Flow.Split('/')[1]));
            foreach (AbstractDataflowNode node in Dataflow.Structure.Nodes.OfType<AbstractDataflowNode>().Concat(Dataflow.Reports.Nodes))
            {
                var canvasNode = Controller.ModelViewAssociation.GetAssociatedCanvasObject(node) as CanvasNode;
                var painter = canvasNode == null ? null : canvasNode.Painter as StatusPainter;
                if (painter != null && painter.StageError != failing.Contains(node.Name))
                {
                    painter.StageError = !painter.StageError;
                    canvasNode.SetImage();
                }
            }
        }

        /// <summary>Selects the link of the channel with the ID or name.</summary>
        public void SelectChannel(string channelId)
        {
            Channel channel = ChannelBy(channelId);
            ICanvasObject link = channel == null ? null : Controller.ModelViewAssociation.GetAssociatedCanvasObject(channel);
            if (link != null)
            {
                Canvas.ClearSelection();
                Canvas.SetSelection(link);
            }
        }

        /// <summary>Shows the settings of the channel with the ID or name.</summary>
        public void ShowSelectChannelView(string channelId)
        {
            Channel channel = ChannelBy(channelId);
            if (channel != null)
            {
                channel.ShowView();
            }
        }

        private Channel ChannelBy(string channelId)
        {
            return Dataflow.Structure.Channels.FirstOrDefault(c => c.ID == channelId || c.Name == channelId);
        }

        public override void Dispose()
        {
            // The canvas goes with the window that holds it.
            eventHelper.Dispose();
            if (InspectionController != null && Root == null)
            {
                InspectionController.OnDispose();
            }
        }
    }
}
