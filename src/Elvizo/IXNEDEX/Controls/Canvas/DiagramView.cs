/*
 * Displays a diagram document and connects the tool layer's application events to the Go view's
 * own operations. On construction it installs a DiagramToolManager as the default tool, registers
 * handlers for seven event types with an EventHelper, and sets up a DefaultToolStrategy that
 * supplies the mouse-down, move and up tool lists. Requests arriving through the mediator (select,
 * move, resize, delete, double-click, link creation, context click) are applied to Go objects. Go
 * callbacks (double-click, link created or relinked, context clicks, background click, selection
 * deleting) are turned back into application events, fired through the same helper and tagged with
 * the diagram's ID. External drag and drop is handed to an ordered array of drop strategies, and
 * the view also acts as a factory that chooses node and link classes from descriptors and port
 * owners.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.CM;
using Elvizo.IXNEDEX.Controls.Canvas.DragDrop;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Controls.Canvas.Objects.Descriptors;
using Elvizo.IXNEDEX.Controls.Canvas.Properties;
using Elvizo.IXNEDEX.Controls.Canvas.Tools;
using log4net;
using Northwoods.Go;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using MessageBox = Elvizo.IXNEDEX.CM.MessageBox;

namespace Elvizo.IXNEDEX.Controls.Canvas
{
    /// <summary>
    /// Draws a single <see cref="DiagramDocument"/>.
    /// </summary>
    public class DiagramView : GoView, ICanvasFactory, IDisposable
    {
        /// <summary>
        /// A single logger shared by all instances, used for debug traces of received events and
        /// for logging failures in drop strategies.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof (DiagramView));
        /// <summary>
        /// Holds the strategy that supplies the three mouse tool lists read by the overridden tool
        /// properties. Initialize always sets it, so those getters expect it to be non-null until
        /// Dispose.
        /// </summary>
        private IDiagramToolStrategy diagramToolStrategy;

        /// <summary>
        /// Forwards to the EventHelper built in InitializeEventSubscriptions. CreateLink copies
        /// this value onto each new CanvasLink, so a link created before a mediator is assigned
        /// receives null.
        /// </summary>
        public IEventMediator EventMediator
        {
            get { return eventHelper.EventMediator; }
            set { eventHelper.EventMediator = value; }
        }

        /// <summary>
        /// The setter calls Initialize(this) on the new value right away, so null is not accepted:
        /// the call on it throws.
        /// </summary>
        public IDiagramToolStrategy DiagramToolStrategy
        {
            get { return diagramToolStrategy; }
            set
            {
                diagramToolStrategy = value;
                diagramToolStrategy.Initialize(this);
            }
        }

        /// <summary>
        /// Holds the subscriptions built in InitializeEventSubscriptions. It delivers incoming
        /// events to the On...Event handlers and also fires the outgoing events raised by the Go
        /// overrides below.
        /// </summary>
        private EventHelper eventHelper;

        /// <summary>
        /// Strategies are tried in array order by DoExternalDrag and DoExternalDrop. When this is
        /// null, no external drag is accepted and no drop is made.
        /// </summary>
        private IDropStrategy[] dropStrategies;

        public IDropStrategy[] DropStrategies
        {
            get { return dropStrategies; }
            set { dropStrategies = value; }
        }

        /// <summary>
        /// Gets a unique ID for this diagram.
        /// </summary>
        public string ID
        {
            // The document must be a DiagramDocument: otherwise the as-cast yields null and
            // reading ID throws. Every event this view fires carries this value as its source ID.
            get { return (Document as DiagramDocument).ID; }
        }

        private bool readOnly;

        /// <summary>
        /// Setting this flag sets all seven Allow flags to its opposite. CanMoveObjects and
        /// DoExternalDrag also read it directly.
        /// </summary>
        public bool IsReadOnly
        {
            get { return readOnly; }
            set
            {   
                readOnly = value;
                AllowCopy = !value;
                AllowDelete = !value;
                AllowEdit = !value;
                AllowInsert = !value;
                AllowLink = !value;
                AllowMove = !value;
                AllowReshape = !value;
            }
        }

        public DiagramView()
        {
            Initialize();
        }

        /// <summary>
        /// Passes the document to GoView. Both constructors then run the same Initialize.
        /// </summary>
        public DiagramView(DiagramDocument document) : base(document)
        {
            Initialize();
        }

        private void Initialize()
        {
            // The tool manager and the event helper are created before the default strategy is
            // initialized, so both already exist when the strategy's Initialize receives this
            // view.
            InitializeToolManager();
            InitializeEventSubscriptions();            
            //Sets the default tool to be the DefaultToolStrategy
            diagramToolStrategy = new DefaultToolStrategy();
            // Assigns the field directly rather than through the DiagramToolStrategy setter. In
            // both cases Initialize(this) runs once on the strategy.
            diagramToolStrategy.Initialize(this);
        }

        private void InitializeToolManager()
        {
            // Replaces GoView's default tool with a DiagramToolManager bound to this view. Dispose
            // later detaches it by clearing its View.
            DefaultTool = new DiagramToolManager(this);
        }

        private void InitializeEventSubscriptions()
        {
            //Subscribe to the events that will be fired from the Tools.
            IEventSubscription[] eventSubscriptions = new IEventSubscription[]
                {
                    new EventSubscription(typeof (SelectObjectEvent), OnSelectObjectEvent),
                    new EventSubscription(typeof (MoveObjectEvent), OnMoveObjectEvent),
                    new EventSubscription(typeof (ResizeObjectEvent), OnResizeObjectEvent),
                    new EventSubscription(typeof (DeleteObjectEvent), OnDeleteObjectEvent),
                    new EventSubscription(typeof (DoubleClickObjectEvent), OnDoubleClickObjectEvent),
                    new EventSubscription(typeof (CreateLinkEvent), OnCreateLinkEvent),
                    new EventSubscription(typeof (ContextClickObjectEvent), OnContextClickObjectEvent)
                };

            // The subscriptions are handed to the helper at construction time, before any
            // EventMediator has been assigned.
            eventHelper = new EventHelper(eventSubscriptions);
        }

        #region Overrided GoView Methods (ouch!)
        /// <summary>
        /// Override from GoView to specify that the InspectionPoint is also movable when in ReadOnly mode
        /// </summary>
        public override bool CanMoveObjects()
        {
            // In read-only mode moving is still allowed when exactly one object is selected and
            // that object is a CanvasInspectionPoint. For example, an inspection point selected
            // together with a node gives Count 2, so the move is blocked.
            return !IsReadOnly || (Selection.Count == 1 && Selection.First is CanvasInspectionPoint);
        }

        #region Event Subscribers

        /// <summary>
        /// Receives notification that a <see cref="ContextClickObjectEvent"/> has been fired.
        /// Passes it along to DiagramView.DoContextClick, so that any listeners that want the original context click
        /// event will receive it.
        /// </summary>
        /// <param name="applicationEvent"></param>
        private void OnContextClickObjectEvent(IApplicationEvent applicationEvent)
        {
            ContextClickObjectEvent contextClickObjectEvent = applicationEvent as ContextClickObjectEvent;
            log.Debug("ContextClickObjectEvent received");
            if (contextClickObjectEvent != null)
            {
                // The synthesized input arguments carry only the object's Location as DocPoint, so
                // DoContextClick works from that point rather than from the object itself.
                GoObject goObject = contextClickObjectEvent.CanvasObject as GoObject;
                GoInputEventArgs eventArgs = new GoInputEventArgs();
                eventArgs.DocPoint = goObject.Location;
                DoContextClick(eventArgs);
            }
        }

        /// <summary>
        /// Receives notification that a <see cref="CreateLinkEvent"/> has been fired.
        /// If it hasn't already been cancelled, it creates a link based on the FromPort and ToPort of the event.
        /// It the link is not created successfully, the event is set to cancel.
        /// </summary>
        /// <param name="applicationEvent"></param>
        private void OnCreateLinkEvent(IApplicationEvent applicationEvent)
        {
            CreateLinkEvent createLinkEvent = applicationEvent as CreateLinkEvent;
            log.Debug("CreateLinkEvent received");
            if (createLinkEvent != null)
            {
                // If an earlier receiver has already cancelled the event, no link is created here.
                if (createLinkEvent.Cancel)
                {
                    log.Debug("CreateLinkEvent cancelled before here");
                    return;
                }
                // This goes through the GoView CreateLink override, which both builds the link and
                // adds it to a subgraph or to the links layer. If the result is not an
                // ICanvasLink, the event is marked cancelled so the sender can see the failure.
                ICanvasLink link = CreateLink(createLinkEvent.FromPort as IGoPort, createLinkEvent.ToPort as IGoPort) as ICanvasLink;
                if (link == null)
                {
                    createLinkEvent.Cancel = true;
                    log.Error("CreateLinkEvent failed");
                }
            }
        }

        /// <summary>
        /// Receives notification that a <see cref="DoubleClickObjectEvent"/> has been fired.
        /// Passes it along to DiagramView.DoDoubleClick, so that any listeners that want the original double
        /// click event will receive it.
        /// </summary>        
        /// <param name="applicationEvent"></param>
        private void OnDoubleClickObjectEvent(IApplicationEvent applicationEvent)
        {
            DoubleClickObjectEvent doubleClickObjectEvent = applicationEvent as DoubleClickObjectEvent;
            log.Debug("DoubleClickObjectEvent received");
            if (doubleClickObjectEvent != null)
            {
                GoObject goObject = doubleClickObjectEvent.CanvasObject as GoObject;
                GoInputEventArgs eventArgs = new GoInputEventArgs();
                // Sets DoubleClick on the synthesized arguments before calling DoDoubleClick, with
                // the object's Location as the point.
                eventArgs.DoubleClick = true;
                eventArgs.DocPoint = goObject.Location;
                DoDoubleClick(eventArgs);
            }
        }

        /// <summary>
        /// Receives notification that a <see cref="DeleteObjectEvent"/> has been fired.
        /// Examines the CanvasObject of the event to determine how to delete it.
        /// </summary>        
        /// <param name="applicationEvent"></param>
        private void OnDeleteObjectEvent(IApplicationEvent applicationEvent)
        {
            DeleteObjectEvent deleteObjectEvent = applicationEvent as DeleteObjectEvent;
            log.Debug("DeleteObjectEvent received");
            if (deleteObjectEvent != null)
            {
                GoObject goObject = deleteObjectEvent.CanvasObject as GoObject;
                if (goObject != null)
                {
                    // An object inside a CanvasSubGraph is first removed from that subgraph. If
                    // the document still contains it afterwards, for example a top-level node, it
                    // is also removed from the document. A parent of any other type is left alone.
                    if (goObject.Parent != null)
                    {
                        CanvasSubGraph subGraph = goObject.Parent as CanvasSubGraph;
                        if (subGraph != null)
                        {
                            subGraph.Remove(goObject);
                        }
                    }
                    if (Document.Contains(goObject))
                    {
                        Document.Remove(goObject);
                    }
                }                
            }
        }

        /// <summary>
        /// Receives notification that a <see cref="ResizeObjectEvent"/> has been fired.
        /// Resizes the selection object of the event's CanvasObject.
        /// </summary>
        /// <param name="applicationEvent"></param>
        private void OnResizeObjectEvent(IApplicationEvent applicationEvent)
        {
            ResizeObjectEvent resizeObjectEvent = applicationEvent as ResizeObjectEvent;
            log.Debug("ResizeObjectEvent received");
            if (resizeObjectEvent != null)
            {
                GoObject goObject = resizeObjectEvent.CanvasObject as GoObject;
                // The new size is applied to the object's SelectionObject rather than to the
                // object itself.
                goObject.SelectionObject.Size = resizeObjectEvent.NewSize;
            }            
        }

        /// <summary>
        /// Receives notification that a <see cref="MoveObjectEvent"/> has been fired.
        /// Examines the CanvasObject of the event to determine how to move it.
        /// </summary>
        /// <param name="applicationEvent"></param>
        private void OnMoveObjectEvent(IApplicationEvent applicationEvent)
        {
            MoveObjectEvent moveObjectEvent = applicationEvent as MoveObjectEvent;
            log.Debug("MoveObjectEvent received");

            if (moveObjectEvent != null)
            {
                GoObject goObject = moveObjectEvent.CanvasObject as GoObject;
                //Links are not smart, and cannot respond intelligently to move events.
                if(goObject is IGoLink)
                {
                    log.Error("Links cannot respond intelligently to move events.");
                    return;
                }

                // DoMove receives this view, the current Location as the origin and the requested
                // NewLocation, and the object applies its own move behaviour.
                goObject.DoMove(this, goObject.Location, moveObjectEvent.NewLocation);
            }
        }

        /// <summary>
        /// Receives notification that a <see cref="SelectObjectEvent"/> has been fired.
        /// If the event is a Single-select event, it simply selects the object in the Event.
        /// Otherwise it appends the object to the existing selecting.
        /// </summary>        
        /// <param name="applicationEvent"></param>
        private void OnSelectObjectEvent(IApplicationEvent applicationEvent)
        {
            SelectObjectEvent selectObjectEvent = applicationEvent as SelectObjectEvent;
            log.Debug("SelectObjectEvent received");
            if (selectObjectEvent != null)
            {
                // A single select replaces the whole current selection. Otherwise the object is
                // added to whatever is already selected.
                if (selectObjectEvent.SingleSelect)
                {
                    //Single select will deselect any previously-selected objects.
                    log.Debug(string.Format("Single select of object {0}",selectObjectEvent.CanvasObject.ID));
                    Selection.Select(selectObjectEvent.CanvasObject as GoObject);
                }
                else
                {
                    Selection.Add(selectObjectEvent.CanvasObject as GoObject);
                }
            }
        }

        #endregion

        #region Overrided GoView Methods (ouch!)

        /// <summary>
        /// This override is empty, so mouse-wheel input is ignored entirely and the view neither
        /// scrolls nor zooms on the wheel.
        /// </summary>
        public override void DoWheel(GoInputEventArgs evt)
        {
            //This is a no-op.
            //As it stands at the moment (2009-04-10) it is bad to wheel in any way for now, 
            //and we both agree that wheeling needs careful consideration, so do nothing.
        }

        /// <summary>
        /// All three tool lists are read from whichever strategy is current, so replacing
        /// DiagramToolStrategy changes the mouse tools without touching the tool manager.
        /// </summary>
        public override IList<IGoTool> MouseDownTools
        {
            get { return diagramToolStrategy.MouseDownTools; }
        }

        public override IList<IGoTool> MouseMoveTools
        {
            get { return diagramToolStrategy.MouseMoveTools; }
        }

        public override IList<IGoTool> MouseUpTools
        {
            get { return diagramToolStrategy.MouseUpTools; }
        }

        /// <summary>
        /// Documents that GoView creates are DiagramDocuments, which ID and OnObjectGotSelection
        /// depend on.
        /// </summary>
        public override GoDocument CreateDocument()
        {
            return new DiagramDocument();
        }

        /// <summary>
        /// Builds the matching link class, gives it this view's mediator, and then places it. If
        /// both ports are in the same subgraph, the link goes into that subgraph; otherwise it goes
        /// into the document's links layer. For example, two ports inside subgraph A put the link
        /// in A, while one port in A and one at top level put it in LinksLayer.
        /// </summary>
        public override IGoLink CreateLink(IGoPort fromPort, IGoPort toPort)
        {
            // The ports are cast to ICanvasPort, and CreateLinkInternal reads CanvasNode from both
            // of them.
            CanvasLink link = CreateLinkInternal(fromPort as ICanvasPort, toPort as ICanvasPort);
            link.EventMediator = EventMediator;            

            GoSubGraphBase fromSubGraph = GoSubGraphBase.FindParentSubGraph(fromPort as GoPort);
            GoSubGraphBase toSubGraph = GoSubGraphBase.FindParentSubGraph(toPort as GoPort);
            if (fromSubGraph != null && toSubGraph != null && fromSubGraph == toSubGraph)
            {
                fromSubGraph.Add(link);
            }
            else
            {
                Document.LinksLayer.Add(link);
            }

            return link;
        }

        /// <summary>
        /// A public entry point that runs the same strategy-driven drop as GoView's external drop.
        /// The returned selection is discarded.
        /// </summary>
        public void DoDrop(DragEventArgs evt)
        {
            DoExternalDrop(evt);
        }

        protected override void OnObjectGotSelection(GoSelectionEventArgs evt)
        {
            // After the base handler runs, a selected GoNode is passed to the DiagramDocument's
            // MakeTopLevel. Other object types, and documents of other types, are left untouched.
            base.OnObjectGotSelection(evt);
            if (Document is DiagramDocument && evt.GoObject is GoNode)
            {
                (Document as DiagramDocument).MakeTopLevel(evt.GoObject as GoNode);
            }
        }

        protected override void DoExternalDrag(DragEventArgs evt)
        {
            base.DoExternalDrag(evt);

            // The effect starts as None, so the drag is refused unless some strategy accepts it. A
            // read-only view, or one with no strategies, always refuses.
            evt.Effect = DragDropEffects.None;

            if (dropStrategies != null && !IsReadOnly)
            {
                bool somethingCanDrop = false;
                foreach (IDropStrategy strategy in dropStrategies)
                {
                    try
                    {
                        // The results are combined with OR, so every strategy is asked even after
                        // one has accepted. A strategy that throws is logged and counted as not
                        // accepting.
                        somethingCanDrop |= strategy.CanDrop(this, evt);
                    }
                    catch (Exception exc)
                    {
                        log.Error(string.Format("Error executing strategy {0}: {1}", strategy.GetType().FullName, exc));
                    }
                }
                if (somethingCanDrop)
                {
                    evt.Effect = DragDropEffects.Move;
                }
            }
        }

        protected override IGoCollection DoExternalDrop(DragEventArgs evt)
        {
            // Formats are listed only when debug logging is enabled, which avoids enumerating them
            // otherwise.
            if (log.IsDebugEnabled)
            {
                foreach (string format in evt.Data.GetFormats())
                {
                    log.Debug(string.Format("Format: {0}", format));
                }
            }

            IGoCollection selection = null;
            if (dropStrategies != null)
            {
                foreach (IDropStrategy strategy in dropStrategies)
                {
                    try
                    {
                        // The first strategy whose CanDrop returns true performs the drop, and the
                        // break stops the loop there. If that strategy throws, the error is logged
                        // and shown, and the loop moves on to the next strategy.
                        if (strategy.CanDrop(this, evt))
                        {
                            ICanvasObject[] newObjects = strategy.Drop(this, evt);
                            // The selection is cleared as soon as a strategy drops. If Drop
                            // returns null, the result stays null even though objects may have
                            // been added.
                            Selection.Clear();

                            if (newObjects != null)
                            {
                                // SelectCanvasObjects keeps only objects that are GoObjects
                                // already contained in the document. The value returned is the
                                // view's live Selection, not a copy of it.
                                SelectCanvasObjects(newObjects);
                                selection = Selection;
                            }

                            GoInputEventArgs inputEventArgs = new GoInputEventArgs();
                            inputEventArgs.DragEventArgs = evt;
                            // Tell folks that we may have some new objects.
                            RaiseExternalObjectsDropped(inputEventArgs);
                            break;
                        }
                    }
                    catch (Exception exc)
                    {
                        log.Error(string.Format("Error executing strategy {0}: {1}", strategy.GetType().FullName, exc));
                        MessageBox.ShowError(Resources.ObjectDropError, exc);
                    }
                }
            }
            return selection;
        }

        protected override void OnObjectDoubleClicked(GoObjectEventArgs evt)
        {
            base.OnObjectDoubleClicked(evt);
            // ParentNode resolves a click on a part, such as a label or port, to the node that
            // owns it. The event fires only when that node implements ICanvasObject, and it
            // carries the Alt state.
            ICanvasObject canvasObject = evt.GoObject.ParentNode as ICanvasObject;
            if (canvasObject != null)
            {
                eventHelper.FireEvent(new ObjectDoubleClickedEvent(ID,canvasObject,evt.Alt));
            }
        }

        protected override void OnLinkCreated(GoSelectionEventArgs evt)
        {
            base.OnLinkCreated(evt);
            // As with double-clicks, the created part is resolved through ParentNode, and the
            // event fires only for an ICanvasLink.
            ICanvasLink link = evt.GoObject.ParentNode as ICanvasLink;
            if (link != null)
            {
                eventHelper.FireEvent(new LinkCreatedEvent(ID, link));
            }                
        }

        protected override void OnLinkRelinked(GoSelectionEventArgs evt)
        {
            base.OnLinkRelinked(evt);
            ICanvasLink link = evt.GoObject.ParentNode as ICanvasLink;
            if (link != null)            
            {
                // Tool is the view's current tool. It is passed as DiagramToolRelinking, or as
                // null when a different tool is active.
                eventHelper.FireEvent(new LinkRelinkedEvent(ID, link, Tool as DiagramToolRelinking));
            }
        }        

        protected override void OnObjectContextClicked(GoObjectEventArgs evt)
        {
            base.OnObjectContextClicked(evt);
            // A snapshot of the selected canvas objects is taken and sent together with the
            // clicked object and both the view and document points.
            ICanvasObject[] selectedObjects = GetCanvasObjects();
            ICanvasObject canvasObject = evt.GoObject.ParentNode as ICanvasObject;
            if (canvasObject != null)
            {
                eventHelper.FireEvent(new ObjectContextClickedEvent(ID, canvasObject,
                                                                    evt.ViewPoint, evt.DocPoint,
                                                                    selectedObjects));
            }
        }

        protected override void OnBackgroundContextClicked(GoInputEventArgs evt)
        {
            base.OnBackgroundContextClicked(evt);

            ICanvasObject[] selectedObjects = GetCanvasObjects();
            eventHelper.FireEvent(new CanvasContextClickedEvent(ID,evt.ViewPoint, evt.DocPoint, selectedObjects));
        }

        protected override void OnBackgroundSingleClicked(GoInputEventArgs evt)
        {
            base.OnBackgroundSingleClicked(evt);
            eventHelper.FireEvent(new CanvasClickedEvent(ID,evt.ViewPoint,evt.DocPoint));
        }

        protected override void OnSelectionDeleting(CancelEventArgs evt)
        {
            base.OnSelectionDeleting(evt);
            // Listeners receive the ICanvasObjects in the selection. They may cancel the deletion
            // or assign a different list of objects to delete.
            ICanvasObject[] originalCanvasObjects = GetCanvasObjects();

            ObjectDeletingEvent objectDeletingEvent = new ObjectDeletingEvent(ID,originalCanvasObjects);
            eventHelper.FireEvent(objectDeletingEvent);

            // Copying Cancel back to Go's arguments lets a listener stop the deletion.
            evt.Cancel = objectDeletingEvent.Cancel;

            // This runs after Cancel has been copied back, and it does nothing when the deletion
            // was cancelled.
            ModifySelection(originalCanvasObjects, objectDeletingEvent);
        }

        #endregion

        private void ModifySelection(ICanvasObject[] originalCanvasObjects,ObjectDeletingEvent objectDeletingEvent)
        {
            //were originally going to cancel, but realized this might be ok if they modified the intended objects for deletion
            if (!objectDeletingEvent.Cancel && originalCanvasObjects != objectDeletingEvent.CanvasObjects)
            {
                Selection.Clear();

                foreach (ICanvasObject canvasObject in objectDeletingEvent.CanvasObjects)
                {
                    GoObject goObject = canvasObject as GoObject;
                    if (goObject != null && !Selection.Contains(goObject))
                    {
                        Selection.Add(goObject);
                    }
                }
            }
        }

        /// <summary>
        /// Filters the selection down to its ICanvasObject items in their original order and
        /// returns an empty array when none qualify. For example, a selection of three objects
        /// where one is not an ICanvasObject yields an array of length 2.
        /// </summary>
        private ICanvasObject[] GetCanvasObjects()
        {
            ArrayList objects = new ArrayList();
            foreach (object o in Selection)
            {
                if (o is ICanvasObject)
                {
                    objects.Add(o);
                }
            }
            ICanvasObject[] canvasObjects = new ICanvasObject[objects.Count];
            for(int i=0;i<canvasObjects.Length;i++)
            {
                canvasObjects[i] = objects[i] as ICanvasObject;
            }

            return canvasObjects;
        }
        #endregion

        private void SelectCanvasObjects(ICanvasObject[] canvasObjects)
        {
            // Clears the selection, then adds only those GoObjects that the document contains; all
            // other entries are skipped.
            Selection.Clear();
            foreach (ICanvasObject canvasObject in canvasObjects)
            {
                if (canvasObject is GoObject)
                {
                    GoObject goObject = canvasObject as GoObject;
                    if (Document.Contains(goObject))
                    {
                        Selection.Add(goObject);
                    }
                }
            }
        }

        #region ICanvasFactory Members

        /// <summary>
        /// The descriptor's type chooses the node class: an activity descriptor gives
        /// CanvasActivityNode, a report descriptor gives CanvasReportNode, and anything else gives
        /// a plain CanvasNode.
        /// </summary>
        public ICanvasNode CreateNode(CanvasNodeDescriptor descriptor)
        {
            if (descriptor is CanvasActivityDescriptor)
            {
                return new CanvasActivityNode(descriptor as CanvasActivityDescriptor);
            }
            if (descriptor is CanvasReportDescriptor)
            {
                return new CanvasReportNode(descriptor as CanvasReportDescriptor);
            }
            return new CanvasNode(descriptor);
        }

        /// <summary>
        /// Every subgraph descriptor produces a CanvasSubGraph.
        /// </summary>
        public ICanvasNode CreateSubGraphNode(CanvasSubGraphDescriptor descriptor)
        {
            return new CanvasSubGraph(descriptor);
        }

        /// <summary>
        /// Unlike the GoView CreateLink override, this only builds the link. It sets no mediator
        /// and adds the link to no layer, so the caller must place it.
        /// </summary>
        public ICanvasLink CreateLink(ICanvasPort fromPort, ICanvasPort toPort)
        {
            return CreateLinkInternal(fromPort, toPort);
        }

        /// <summary>
        /// The activity check comes first. Activity to activity gives CanvasActivityLink; otherwise
        /// any link ending at a report node gives CanvasReportLink, so activity to report yields
        /// CanvasReportLink; everything else gives a plain CanvasLink.
        /// </summary>
        private CanvasLink CreateLinkInternal(ICanvasPort fromPort, ICanvasPort toPort)
        {
            if(IsLinkingActivity(fromPort, toPort))
            {
                return new CanvasActivityLink(fromPort,toPort);
            }
            if (IsLinkingReport(toPort))
            {
                return new CanvasReportLink(fromPort, toPort);
            }
            return new CanvasLink(fromPort,toPort);
        }

        private bool IsLinkingActivity(ICanvasPort fromPort, ICanvasPort toPort)
        {
            // Both ends must be activity nodes. A link from an activity node to any other node
            // falls through to the later checks.
            return fromPort.CanvasNode is CanvasActivityNode &&
                   toPort.CanvasNode is CanvasActivityNode;
        }

        private bool IsLinkingReport(ICanvasPort toPort)
        {
            return toPort.CanvasNode is CanvasReportNode;
        }
        #endregion
        #region IDisposable Members

        /// <summary>
        /// Releases resources in this order: the base GoView, the event helper with its mediator
        /// cleared, the tool strategy if it is disposable, then the tool manager's view link and
        /// the drop strategies. Afterwards eventHelper and diagramToolStrategy are null, so the
        /// event handlers and tool list getters can no longer be used.
        /// </summary>
        public void Dispose()
        {
            base.Dispose();
            eventHelper.Dispose();
            eventHelper.EventMediator = null;
            eventHelper = null;

            IDisposable strategy = diagramToolStrategy as IDisposable;
            if (strategy != null)
            {
                strategy.Dispose();
            }
            diagramToolStrategy = null;

            DefaultTool.View = null;
            dropStrategies = null;
        }

        #endregion

        /// <summary>
        /// Empties every document layer, clears the default and links layers explicitly, clears the
        /// undo history, then clears the document and the selection.
        /// </summary>
        public void Clear()
        {
            log.Debug("Clear DiagramView");

            foreach (GoLayer layer in Document.Layers)
            {
                layer.Clear();
            }
            Document.DefaultLayer.Clear();
            Document.LinksLayer.Clear();
            // With the undo history cleared, undo cannot bring back the objects removed here.
            Document.UndoManager.Clear();
            Document.Clear();
            Selection.Clear();
        }
    }
}
