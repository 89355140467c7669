/*
 * Shows a dataflow's stages, built-in interfaces and reports as a sorted tree that can be filtered
 * by text, and keeps that tree in step with the diagram through an event mediator. Events
 * delivered through the EventHelper subscriptions either rebuild the whole tree from a
 * DataflowController via DocumentTreeManager, or add, remove, rename, repaint or select single
 * nodes, which are matched by their text. Selection travels in both directions: a selection in the
 * tree fires SelectNodeEvent, and a selection in the diagram arrives as NodeSelectedEvent. Two
 * suppression flags stop each direction from echoing the other. Filtering is deferred: the search
 * box marks a filter as pending, and the next OnPaint applies it. Manager must be set before any
 * event that builds, renames or describes nodes arrives, because those paths call _treeManager.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinTree;
using log4net;

using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.ApplicationShell.Events.WindowEvents;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Events;
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Common.Applications.Editing.Events;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Elvizo.IXNEDEX.Controls;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.Dataflows.BuiltIns;
using Elvizo.IXNEDEX.Dataflows.Events;
using Elvizo.IXNEDEX.Dataflows.Reports;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Controls.Wpf.SearchTextBox;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.Managers.Views;


namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox
{
    public partial class ToolboxDocumentTree : Controls.UserControl
    {
        /// <summary>
        /// Shared logger used for filter tracing and for errors caught during painting.
        /// </summary>
        private static readonly ILog s_log = LogManager.GetLogger(typeof(ToolboxDocumentTree));

        /// <summary>
        /// Builds G1Node instances and answers type-name lookups by node text. It is assigned only
        /// through the Manager setter and is used without a null check by the populate, add, rename
        /// and tooltip paths.
        /// </summary>
        private DocumentTreeManager _treeManager;
        /// <summary>
        /// Holds the subscription table built in the constructor and exposes the mediator that
        /// handlers use to fire events.
        /// </summary>
        private readonly EventHelper _eventHelper;
        private IEditContextControl _activeContextControl;
        private IFlowUIContainer _container;

        /// <summary>
        /// The flow currently shown. UpdateDocumentTreeEvent and UpdateEmbeddedTreeEvent replace
        /// it, and iterator and embedded-flow events rebuild the tree from it.
        /// </summary>
        private DataflowController _dataflowController;
        /// <summary>
        /// Name of the embedded flow being edited. UpdateEmbeddedTreeEvent sets it and
        /// UpdateDocumentTreeEvent clears it. While it is null, selection code uses the
        /// controller's FlowID as the parent id instead.
        /// </summary>
        private string _embeddedFlowName;

        /// <summary>
        /// While this is true, DocumentNodeAddedEvent is ignored. It is raised between
        /// BeforeOpenDataflowEvent and AfterOpenDataflowEvent, and while AddNode asks the manager
        /// to create a node.
        /// </summary>
        private bool _suppressChildNodeEvent = false;
        /// <summary>
        /// True while SelectNode changes the tree's selection programmatically, so AfterSelect does
        /// not send that change back to the diagram.
        /// </summary>
        private bool _suppressSelectionBroadcastToDiagramEvent = false;
        /// <summary>
        /// True while AfterSelect fires SelectNodeEvent, so a NodeSelectedEvent arriving during
        /// that call does not reselect inside the tree.
        /// </summary>
        private bool _suppressSelectionBroadcastToDocumentEvent = false;

        /// <summary>
        /// Set by the search box and consumed by the next OnPaint, so the filter runs during
        /// painting rather than inside the search callback.
        /// </summary>
        private bool _isFilterRequired;
        /// <summary>
        /// Lower-cased search text that was last applied. A null or whitespace value lets every
        /// node match.
        /// </summary>
        private string _textFilter;
        /// <summary>
        /// WPF search box placed into searchTextBoxHost by InitializeSearchTextBox.
        /// </summary>
        private readonly SearchTextBox _searchTextBox = new SearchTextBox();

        public ToolboxDocumentTree()
        {
            InitializeComponent();

            // Each subscription maps one event type to its handler. Most handlers also cast the
            // event and return quietly when it is not the expected type.
            IEventSubscription[] subscriptions = {new EventSubscription(typeof(ActiveViewClosedEvent), OnActiveViewClosedEvent),
                                                  new EventSubscription(typeof(UpdateDocumentTreeEvent), OnUpdateDocumentTreeEvent),
                                                  new EventSubscription(typeof(DataflowNodeRenamedEvent), OnDataflowNodeRenamedEvent),
                                                  new EventSubscription(typeof(BuiltInRenamedEvent), OnBuiltInRenamedEvent),
                                                  new EventSubscription(typeof(NodeRenamedEvent), OnNodeRenamedEvent),
                                                  new EventSubscription(typeof(BeforeOpenDataflowEvent), OnBeforeOpenDataflowEvent),
                                                  new EventSubscription(typeof(AfterOpenDataflowEvent), OnAfterOpenDataflowEvent),
                                                  new EventSubscription(typeof(DocumentNodeAddedEvent), OnDocumentNodeAddedEvent),
                                                  new EventSubscription(typeof(DocumentNodeDeletedEvent), OnDocumentNodeDeletedEvent),
                                                  new EventSubscription(typeof(DocumentTreeClearEvent), OnDocumentTreeClearEvent),
                                                  new EventSubscription(typeof(NodeSelectedEvent), OnNodeSelectedEvent),
                                                  new EventSubscription(typeof(IteratorConvertedEvent), OnIteratorConvertedEvent),
                                                  new EventSubscription(typeof(IteratorChangedEvent), OnIteratorChangedEvent),
                                                  new EventSubscription(typeof(ReportNodeRemovedEvent), OnReportNodeRemovedEvent),
                                                  new EventSubscription(typeof(StagePainterChangedEvent), OnStagePainterChangedEvent),
                                                  new EventSubscription(typeof(ReportPainterChangedEvent), OnReportPainterChangedEvent),
                                                  new EventSubscription(typeof(EmbeddedFlowCreatedEvent), OnEmbeddedFlowCreatedEvent),
                                                  new EventSubscription(typeof(UpdateEmbeddedTreeEvent), OnUpdateEmbeddedTreeEvent),

            };

            // The mediator that the helper works with is supplied later through the EventMediator
            // property.
            _eventHelper = new EventHelper(subscriptions);

            // Runs after InitializeComponent so that searchTextBoxHost exists when its child is
            // assigned.
            InitializeSearchTextBox();
        }

        private void InitializeSearchTextBox()
        {
            // A search request only schedules filtering. The box's text is read later, in OnPaint.
            _searchTextBox.Search += delegate { FilterDocumentTree(); };
            searchTextBoxHost.Child = _searchTextBox;
        }

        /// <summary>
        /// Marks the filter as pending and invalidates the control, so the filtering work happens
        /// in the next OnPaint.
        /// </summary>
        private void FilterDocumentTree()
        {
            _isFilterRequired = true;
            Invalidate();
        }

        /// <summary>
        /// Applies a pending filter before normal painting, wrapped in BeginUpdate/EndUpdate so
        /// that many visibility changes cost one redraw. Any exception, including one from base
        /// painting, is logged and not rethrown.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                if (_isFilterRequired)
                {
                    // The flag is cleared before filtering starts, so a failing filter is not
                    // retried on every later paint.
                    _isFilterRequired = false;
                    _textFilter = _searchTextBox.Text;
                    if (_textFilter != null)
                    {
                        // Both the filter and the node text are lower-cased, which makes matching
                        // case-insensitive. For example, typing "Abc" matches a node whose text is
                        // "xABCy".
                        _textFilter = _textFilter.ToLower();
                    }
                    ultraTreeDocument.BeginUpdate();
                    s_log.Debug("FilterTree");
                    FilterDocumentTree(ultraTreeDocument.Nodes);
                    ultraTreeDocument.EndUpdate();
                }

                base.OnPaint(e);
            }
            catch (Exception ex)
            {
                s_log.ErrorFormat("Error during tree paint: {0}", ex);
            }
        }

        /// <summary>
        /// Filters each root node. Return values are ignored because each call sets its own node's
        /// Visible.
        /// </summary>
        private void FilterDocumentTree(TreeNodesCollection nodes)
        {
            foreach (UltraTreeNode node in nodes)
            {
                FilterDocumentTree(node);
            }
        }

        /// <summary>
        /// Returns whether mainNode stays visible: true when its own text matches or any descendant
        /// matches, so every ancestor of a match remains visible. A node that is not a G1Node is
        /// reported as displayable, and neither it nor its children are changed.
        /// </summary>
        private bool FilterDocumentTree(UltraTreeNode mainNode)
        {
            bool isDisplayable = true;

            G1Node node = mainNode as G1Node;
            if (node == null)
            {
                return isDisplayable;
            }

            isDisplayable = IsVisibleNode(node);

            if (node.Nodes.Count != 0)
            {
                bool childNodeIsDisplayable = false;
                // Every child is visited rather than stopping at the first match, because each
                // call also sets that child's Visible. For example, filter "load" with parent
                // "Flow" and children "LoadA" and "Sort" leaves Flow and LoadA visible and hides
                // Sort.
                foreach (UltraTreeNode childNode in node.Nodes)
                {
                    if (FilterDocumentTree(childNode))
                    {
                        childNodeIsDisplayable = true;
                    }
                }

                isDisplayable |= childNodeIsDisplayable;
            }

            node.Visible = isDisplayable;
            return isDisplayable;
        }

        /// <summary>
        /// Tests whether the node's text contains _textFilter as a substring. With no filter, every
        /// node matches; a node with null text never matches a non-empty filter.
        /// </summary>
        private bool IsVisibleNode(G1Node g1Node)
        {
            if (string.IsNullOrWhiteSpace(_textFilter))
            {
                return true;
            }

            string nodeText = g1Node.Text;
            if (nodeText == null)
            {
                return false;
            }

            if (nodeText.ToLower().Contains(_textFilter) == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Write-only. Besides storing the manager, it sets ascending sorting at tree level.
        /// </summary>
        public DocumentTreeManager Manager
        {
            set
            {
                _treeManager = value;
                ultraTreeDocument.Override.Sort = SortType.Ascending;
            }
        }

        /// <summary>
        /// Pass-through to the helper's mediator. The selection, double-click and context-click
        /// handlers fire their events through it.
        /// </summary>
        public IEventMediator EventMediator
        {
            get => _eventHelper.EventMediator;
            set => _eventHelper.EventMediator = value;
        }

        /// <summary>
        /// Rebuilds the whole tree from the controller through the manager. A null controller
        /// leaves the current tree unchanged.
        /// </summary>
        private void PopulateDocumentTreeNodes(DataflowController controller)
        {
            if (controller == null)
            {
                return;
            }

            G1Node[] nodes = _treeManager.PopulateNodes(controller);
            PopulateDocumentTreeNode(nodes);
        }

        /// <summary>
        /// Replaces every root node. A null array keeps the existing nodes, while an empty array
        /// clears the tree and adds nothing. Update repaints the cleared tree before the new nodes
        /// are added.
        /// </summary>
        private void PopulateDocumentTreeNode(G1Node[] nodes)
        {
            if (nodes == null)
            {
                return;
            }

            ultraTreeDocument.Nodes.Clear();
            ultraTreeDocument.Update();

            if (nodes.Count() == 0)
            {
                return;
            }

            ultraTreeDocument.Nodes.AddRange(nodes);
        }

        /// <summary>
        /// Creates a node for a Stage, DataflowInterface or Report and inserts it under the first
        /// node whose text equals parentId. It goes at root level when parentId is null or no such
        /// node exists. Any other IViewable kind adds nothing.
        /// </summary>
        private void AddNode(IViewable dataflowNode, string parentId)
        {
            if (dataflowNode == null)
            {
                return;
            }

            G1Node createdNode = null;

            TreeNodesCollection collection;
            try
            {
                // Raised while the manager builds the node, so a DocumentNodeAddedEvent arriving
                // during creation is dropped instead of re-entering AddNode. The finally block
                // always resets it to false.
                _suppressChildNodeEvent = true;

                if (dataflowNode is Stage stage)
                {
                    createdNode = _treeManager.CreateNode(stage);
                }
                else if (dataflowNode is DataflowInterface builtInInterface)
                {
                    createdNode = _treeManager.CreateBuiltInNode(builtInInterface);
                }
                else if (dataflowNode is Report report)
                {
                    createdNode = _treeManager.CreateNode(report);
                }
            }
            finally
            {
                _suppressChildNodeEvent = false;
            }

            if (createdNode == null)
            {
                return;
            }

            // Applies the current filter to the new subtree before insertion, so the subtree does
            // not appear while a search hides it.
            createdNode.Visible = FilterDocumentTree(createdNode);
            createdNode.Override.Sort = SortType.Ascending;
            collection = ultraTreeDocument.Nodes;
            if (parentId != null)
            {
                // FindNodeById searches the whole tree depth-first by text, so the first node with
                // matching text becomes the parent.
                UltraTreeNode node = FindNodeById(parentId, collection);
                if (node != null)
                {
                    collection = node.Nodes;
                }
            }

            collection.Add(createdNode);
        }

        /// <summary>
        /// Works out the text the node was shown under: stages go through
        /// DocumentTreeHelper.GetNodeName, and other kinds use their Name.
        /// </summary>
        private void RemoveNode(IViewable dataflowNode, string path)
        {
            if (dataflowNode == null)
            {
                return;
            }

            string name = dataflowNode.Name;
            if (dataflowNode is Stage stage)
            {
                name = DocumentTreeHelper.GetNodeName(stage);
            }

            RemoveNode(name, path);
        }

        /// <summary>
        /// Removes one node whose text equals name. The active node is checked first and is removed
        /// from its own parent when it matches. Otherwise only the direct children of the path node
        /// are searched (or the roots, when path is null or not found), not deeper levels.
        /// </summary>
        private void RemoveNode(string name, string path)
        {
            TreeNodesCollection collection = ultraTreeDocument.Nodes;
            UltraTreeNode foundNode;
            UltraTreeNode activeNode = ultraTreeDocument.ActiveNode;
            if (activeNode != null && activeNode.Text == name)
            {
                if (activeNode.Parent != null)
                {
                    collection = activeNode.Parent.Nodes;
                }

                collection.Remove(activeNode);
                return;
            }

            foundNode = null;
            if (path != null)
            {
                UltraTreeNode node = FindNodeById(path, collection);
                if (node != null)
                {
                    collection = node.Nodes;
                }
            }

            // Removal is kept outside the loop so the collection is not changed while it is being
            // enumerated.
            foreach (UltraTreeNode node in collection)
            {
                if (node.Text == name)
                {
                    foundNode = node;
                    break;
                }
            }

            if (foundNode != null)
            {
                collection.Remove(foundNode);
            }
        }

        /// <summary>
        /// Reports are looked up by Name with no path, so apart from the active node, only
        /// root-level nodes can match.
        /// </summary>
        private void RemoveReportNode(Report reportNode)
        {
            if (reportNode == null)
            {
                return;
            }

            string name = reportNode.Name;

            RemoveNode(name, null);
        }

        /// <summary>
        /// Shared rename path for event type T. It returns on a different event type or a blank new
        /// name, then renames the node by its old name.
        /// </summary>
        private void RenameNode<T>(IApplicationEvent applicationEvent) where T : class, IRenamedEvent
        {
            T renamedEvent = applicationEvent as T;
            if (renamedEvent == null)
            {
                return;
            }

            string oldName = renamedEvent.OldName;
            string newName = renamedEvent.NewName;

            if (string.IsNullOrWhiteSpace(newName))
            {
                return;
            }

            RenameNode(oldName, newName);
        }

        /// <summary>
        /// Returns true when the node's parent carries a NodeType tag of EmbeddedFlow or
        /// ProcessList. Nodes like these are addressed by their full path from the root rather than
        /// by their text alone. Any exception from the cast is swallowed, and the result is then
        /// false.
        /// </summary>
        private bool isParentChildNode(UltraTreeNode node)
        {
            if (node is G1Node nd && nd.Parent != null)
            {
                object tag = nd.Parent.Tag;
                if (tag != null && tag is Enum)
                {
                    try
                    {
                        NodeType type = (NodeType)tag;
                        if (type == NodeType.EmbeddedFlow || type == NodeType.ProcessList)
                        {
                            return true;
                        }
                    }
                    catch { }
                }
            }

            return false;
        }

        /// <summary>
        /// Rebuilds the tree from the current controller, then selects the node named after the new
        /// embedded flow. Without a controller, nothing is rebuilt or selected.
        /// </summary>
        private void OnEmbeddedFlowCreatedEvent(IApplicationEvent applicationEvent)
        {
            EmbeddedFlowCreatedEvent nodeEvent = applicationEvent as EmbeddedFlowCreatedEvent;
            if (nodeEvent == null)
            {
                return;
            }

            PopulateDocumentTreeNodes(_dataflowController);
            if (_dataflowController == null)
            {
                return;
            }

            SelectNode(nodeEvent.Name);
        }

        /// <summary>
        /// An iterator conversion rebuilds the whole tree from the current controller instead of
        /// patching single nodes.
        /// </summary>
        private void OnIteratorConvertedEvent(IApplicationEvent applicationEvent)
        {
            if (!(applicationEvent is IteratorConvertedEvent))
            {
                return;
            }

            PopulateDocumentTreeNodes(_dataflowController);
        }

        /// <summary>
        /// An iterator change is handled the same way: a full rebuild from the current controller.
        /// </summary>
        private void OnIteratorChangedEvent(IApplicationEvent applicationEvent)
        {
            if (!(applicationEvent is IteratorChangedEvent))
            {
                return;
            }

            PopulateDocumentTreeNodes(_dataflowController);
        }

        /// <summary>
        /// A new top-level controller is stored, any embedded-flow name is cleared, and the tree is
        /// rebuilt. An event without a controller changes nothing.
        /// </summary>
        private void OnUpdateDocumentTreeEvent(IApplicationEvent applicationEvent)
        {
            UpdateDocumentTreeEvent updateEvent = applicationEvent as UpdateDocumentTreeEvent;
            if (updateEvent == null)
            {
                return;
            }

            if (updateEvent.Controller != null)
            {
                _dataflowController = updateEvent.Controller;
                _embeddedFlowName = null;
                PopulateDocumentTreeNodes(_dataflowController);
            }
        }

        /// <summary>
        /// Same checks as RenameNode&lt;T&gt;, written out with its own cast.
        /// </summary>
        private void OnDataflowNodeRenamedEvent(IApplicationEvent applicationEvent)
        {
            DataflowNodeRenamedEvent updateEvent = applicationEvent as DataflowNodeRenamedEvent;
            if (updateEvent == null)
            {
                return;
            }

            string oldName = updateEvent.OldName;
            string newName = updateEvent.NewName;

            if (string.IsNullOrWhiteSpace(newName))
            {
                return;
            }

            RenameNode(oldName, newName);
        }

        /// <summary>
        /// Searches only the siblings of the active node, or the roots when there is no active node
        /// or it is a root. It renames the first node whose text is oldName, then passes both names
        /// to the manager's RenameNodeTypeKey. For example, with the active node under "Flow",
        /// renaming "A" to "B" changes only a child of "Flow" named "A".
        /// </summary>
        private void RenameNode(string oldName, string newName)
        {
            TreeNodesCollection collection;
            UltraTreeNode parent = ultraTreeDocument.ActiveNode?.Parent;
            collection = parent != null ? parent.Nodes : ultraTreeDocument.Nodes;

            foreach (UltraTreeNode node in collection)
            {
                if (node.Text == oldName)
                {
                    node.Text = newName;
                    _treeManager.RenameNodeTypeKey(oldName, newName);
                    return;
                }
            }
        }

        private void OnBuiltInRenamedEvent(IApplicationEvent applicationEvent)
        {
            RenameNode<BuiltInRenamedEvent>(applicationEvent);
        }

        private void OnNodeRenamedEvent(IApplicationEvent applicationEvent)
        {
            RenameNode<NodeRenamedEvent>(applicationEvent);
        }

        /// <summary>
        /// Ends the window opened by BeforeOpenDataflowEvent, during which DocumentNodeAddedEvent
        /// is ignored.
        /// </summary>
        private void OnAfterOpenDataflowEvent(IApplicationEvent applicationEvent)
        {
            _suppressChildNodeEvent = false;
        }

        /// <summary>
        /// Starts ignoring DocumentNodeAddedEvent until AfterOpenDataflowEvent arrives.
        /// </summary>
        private void OnBeforeOpenDataflowEvent(IApplicationEvent applicationEvent)
        {
            _suppressChildNodeEvent = true;
        }

        private void OnDocumentNodeDeletedEvent(IApplicationEvent applicationEvent)
        {
            DocumentNodeDeletedEvent documentNodeDeletedEvent = applicationEvent as DocumentNodeDeletedEvent;
            if (documentNodeDeletedEvent == null)
            {
                return;
            }

            // The deleted node and its parent path go to RemoveNode, which derives the node's
            // display text before searching.
            RemoveNode(documentNodeDeletedEvent.ActiveNode, documentNodeDeletedEvent.Path);
        }

        private void OnDocumentNodeAddedEvent(IApplicationEvent applicationEvent)
        {
            // The flag is checked before the cast, so events are dropped without inspection while
            // it is set.
            if (_suppressChildNodeEvent)
            {
                return;
            }

            DocumentNodeAddedEvent updateEvent = applicationEvent as DocumentNodeAddedEvent;
            if (updateEvent == null)
            {
                return;
            }

            AddNode(updateEvent.ActiveNode, updateEvent.Path);
        }

        private void OnReportNodeRemovedEvent(IApplicationEvent applicationEvent)
        {
            ReportNodeRemovedEvent updateEvent = applicationEvent as ReportNodeRemovedEvent;
            if (updateEvent == null)
            {
                return;
            }

            RemoveReportNode(updateEvent.ReportNode);
        }

        /// <summary>
        /// Clears every node but keeps _dataflowController, so a later iterator or embedded-flow
        /// event can rebuild the tree from it.
        /// </summary>
        private void OnDocumentTreeClearEvent(IApplicationEvent applicationEvent)
        {
            ultraTreeDocument.Nodes.Clear();
            ultraTreeDocument.Update();
        }

        /// <summary>
        /// Mirrors a diagram selection into the tree. In a top-level flow, a node inside a
        /// CanvasSubGraph is searched under the tree node named by that subgraph's text. In an
        /// embedded flow (the controller has a Parentflow), the parent is _embeddedFlowName, or
        /// FlowID when that name is null.
        /// </summary>
        private void OnNodeSelectedEvent(IApplicationEvent applicationEvent)
        {
            // Drops the echo of a selection that this tree has just sent.
            if (_suppressSelectionBroadcastToDocumentEvent)
            {
                return;
            }

            NodeSelectedEvent nodeEvent = applicationEvent as NodeSelectedEvent;
            if (nodeEvent == null)
            {
                return;
            }

            bool isEmbeddedFlow = _dataflowController?.Parentflow != null;
            string parentId = null;
            if (!isEmbeddedFlow)
            {
                CanvasNode clickedNode = nodeEvent.CanvasObject as CanvasNode;
                if (clickedNode != null && clickedNode.Parent != null)
                {
                    if (clickedNode.Parent is CanvasSubGraph embeddedFlowNode)
                    {
                        parentId = embeddedFlowNode.Text;
                    }
                }
            }
            else
            {
                parentId = _embeddedFlowName == null ? _dataflowController?.FlowID : _embeddedFlowName;
            }

            SelectNode(nodeEvent.CanvasID, parentId);
        }

        /// <summary>
        /// Selects the first node whose text is nodeId. The search covers the parentId node's
        /// children when parentId is given (the whole tree if that parent is missing); otherwise
        /// the active node's siblings; otherwise the whole tree. A miss in a narrower scope falls
        /// back to the whole tree.
        /// </summary>
        private void SelectNode(string nodeId, string parentId = null)
        {
            if (_suppressSelectionBroadcastToDocumentEvent)
            {
                return;
            }

            try
            {
                _suppressSelectionBroadcastToDiagramEvent = true;

                TreeNodesCollection searchNodes = null;
                UltraTreeNode selectedNode = ultraTreeDocument.ActiveNode;
                if (selectedNode != null)
                {
                    // The previous node is deselected first, because SetActiveNode only selects
                    // and never clears other selections.
                    selectedNode.Selected = false;
                    searchNodes = selectedNode.Parent?.Nodes;
                }

                if (parentId != null)
                {
                    searchNodes = FindNodeById(parentId, ultraTreeDocument.Nodes)?.Nodes;
                }

                if(searchNodes == null)
                {
                    searchNodes = ultraTreeDocument.Nodes;
                }

                string id = nodeId;
                if (!SetActiveNode(id, searchNodes))
                {
                    if (searchNodes != ultraTreeDocument.Nodes)
                    {
                        SetActiveNode(id, ultraTreeDocument.Nodes);
                    }
                }
            }
            finally
            {
                _suppressSelectionBroadcastToDiagramEvent = false;
            }
        }

        /// <summary>
        /// Depth-first, pre-order search by text. The first match becomes the active and selected
        /// node, so duplicate texts later in the tree are never reached.
        /// </summary>
        private bool SetActiveNode(string id, TreeNodesCollection nodes)
        {
            foreach (UltraTreeNode node in nodes)
            {
                if (node.Text == id)
                {
                    ultraTreeDocument.ActiveNode = node;
                    node.Selected = true;
                    return true;
                }
                if (node.Nodes.Count != 0)
                {
                    if (SetActiveNode(id, node.Nodes))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same depth-first order as SetActiveNode, but it only returns the first node whose text
        /// equals id, or null.
        /// </summary>
        private UltraTreeNode FindNodeById(string id, TreeNodesCollection nodes)
        {
            foreach (UltraTreeNode node in nodes)
            {
                if (node.Text == id)
                {
                    return node;
                }
                if (node.Nodes.Count != 0)
                {
                    UltraTreeNode check = FindNodeById(id, node.Nodes);
                    if (check != null)
                    {
                        return check;
                    }
                }
            }

            return null;

        }
            
        /// <summary>
        /// Copies the stage's current status images onto the matching tree node's painter and
        /// refreshes the node image. The node is matched by the stage's Name.
        /// </summary>
        private void OnStagePainterChangedEvent(IApplicationEvent applicationEvent)
        {
            StagePainterChangedEvent fileSavedEvent = applicationEvent as StagePainterChangedEvent;
            AbstractDataflowNode node = fileSavedEvent?.DataflowNode as AbstractDataflowNode;
            if (node != null)
            {
                ChangePainter(node.Name, node.StagePainter, ultraTreeDocument.Nodes);
            }
        }

        private void OnReportPainterChangedEvent(IApplicationEvent applicationEvent)
        {
            ReportPainterChangedEvent fileSavedEvent = applicationEvent as ReportPainterChangedEvent;
            Report report = fileSavedEvent?.ReportNode;
            if (report != null)
            {
                ChangePainter(report.Name, report.ReportPainter, ultraTreeDocument.Nodes);
            }
        }

        /// <summary>
        /// Depth-first search for the first node with the given text. A match that is not a G1Node
        /// stops the scan of that level without changing anything.
        /// </summary>
        private void ChangePainter(string name, IPainter currentPainter, TreeNodesCollection nodes)
        {
            foreach (UltraTreeNode node in nodes)
            {
                if (node.Text == name)
                {
                    G1Node node1 = node as G1Node;
                    if (node1 == null)
                    {
                        break;
                    }

                    IPainter nodePainter = node1.NodeStrategy.Painter;
                    ChangePainter(nodePainter, currentPainter);
                    node1.ResetImage();
                    return;
                }

                if(node.Nodes.Count > 0)
                {
                    ChangePainter(name, currentPainter, node.Nodes);
                }
            }
        }

        /// <summary>
        /// Copies only StageUnConfig and StageError, and only when both painters are StatusPainter
        /// instances. Other painter kinds are left unchanged.
        /// </summary>
        private void ChangePainter(IPainter nodePainter, IPainter currentPainter)
        {
            if (nodePainter != null && currentPainter != null)
            {
                StatusPainter nodeStatusPainter = nodePainter as StatusPainter;
                StatusPainter currentStatusPainter = currentPainter as StatusPainter;
                if (nodeStatusPainter != null && currentStatusPainter != null)
                {
                    nodeStatusPainter.StageUnConfig = currentStatusPainter.StageUnConfig;
                    nodeStatusPainter.StageError = currentStatusPainter.StageError;
                }
            }
        }

        /// <summary>
        /// Switches to an embedded flow's controller without rebuilding the tree. It then mirrors
        /// the canvas's first selected node under the embedded flow's tree node, or clears the tree
        /// selection when nothing is selected.
        /// </summary>
        private void OnUpdateEmbeddedTreeEvent(IApplicationEvent applicationEvent)
        {
            UpdateEmbeddedTreeEvent updateEvent = applicationEvent as UpdateEmbeddedTreeEvent;
            if (updateEvent == null)
            {
                return;
            }

            if (updateEvent.Controller != null)
            {
                _dataflowController = updateEvent.Controller;
                _embeddedFlowName = updateEvent.Name;
                string selectedNodeId = GetSelectedNodeByController(_dataflowController);
                if (selectedNodeId != null)
                {
                    SelectNode(selectedNodeId, _embeddedFlowName ?? _dataflowController.FlowID);
                }
                else
                {
                    ClearSelection();
                }
            }
        }

        /// <summary>
        /// Only deselects. ActiveNode stays set, so later sibling-scoped searches in SelectNode and
        /// RenameNode still start from it.
        /// </summary>
        private void ClearSelection()
        {
            UltraTreeNode activeNode = ultraTreeDocument.ActiveNode;
            if (activeNode != null)
            {
                activeNode.Selected = false;
            }
        }

        /// <summary>
        /// Uses the label text of the first selected canvas object. If that object is not a
        /// CanvasNode, or has no label, the result is null.
        /// </summary>
        private string GetSelectedNodeByController(DataflowController controller)
        {
            ICanvasObject[] objects = controller?.Canvas?.SelectedCanvasObjects;
            if (objects == null || objects.Length == 0)
            {
                return null;
            }

            return (objects[0] as CanvasNode)?.Label?.Text;
        }

        /// <summary>
        /// When the pointer enters a node's text element, shows the manager's type name for that
        /// node as a tooltip. Entering any other element hides the tooltip.
        /// </summary>
        private void ultraTreeDocument_MouseEnterElement(object sender, UIElementEventArgs e)
        {
            if (e.Element is NodeTextUIElement)
            {
                // The text element's top-left corner is used to look up the node it belongs to.
                Point point = new Point(e.Element.Rect.X, e.Element.Rect.Y);
                UltraTreeNode node = ultraTreeDocument.GetNodeFromPoint(point);
                if (node != null)
                {
                    UltraToolTipInfo toolTipInfo = new UltraToolTipInfo(_treeManager.GetNodeTypeName(node.Text), ToolTipImage.Info, string.Empty, DefaultableBoolean.True);
                    ultraToolTipManagerDocument.SetUltraToolTip(ultraTreeDocument, toolTipInfo);


                    // Starts from the text's top-left in screen coordinates. Y then moves down by
                    // Font.Height << 1, which is twice the font height, for example 26 pixels for
                    // a 13-pixel font.
                    Point m_point = ultraTreeDocument.PointToScreen(point);
                    //horizontal position should be mouse pointer
                    m_point.X = Cursor.Position.X;
                    //vertical position of tool-tip is below of mouse pointer in vertical
                    m_point.Y = m_point.Y + (ultraTreeDocument.Font.Height << 1);

                    ultraToolTipManagerDocument.ShowToolTip(ultraTreeDocument, false, m_point);
                }                
            }
            else
            {
                ultraToolTipManagerDocument.HideToolTip();
            }
        }

        /// <summary>
        /// Sends the first newly selected node to the diagram as SelectNodeEvent. A node under an
        /// embedded-flow or process-list parent is sent as an encoded path from the root: root
        /// "Main", parent "Sub" and node "A" give Encode(Main)/Encode(Sub)/Encode(A). Other nodes
        /// send only their encoded text.
        /// </summary>
        private void ultraTreeDocument_AfterSelect(object sender, SelectEventArgs e)
        {
            if (_suppressSelectionBroadcastToDiagramEvent)
            {
                return;
            }

            try
            {
                // Set while the event is fired, so a NodeSelectedEvent arriving during the call is
                // ignored by OnNodeSelectedEvent and SelectNode.
                _suppressSelectionBroadcastToDocumentEvent = true;

                SelectedNodesCollection selectedNodes = e.NewSelections;
                for (int i = 0; i < selectedNodes.Count; i++)
                {
                    UltraTreeNode node = selectedNodes[i];
                    string id = DocumentTreeHelper.EncodeNodeName(node.Text);
                    if (isParentChildNode(node))
                    {
                        while (node.Parent != null)
                        {
                            node = node.Parent;
                            id = DocumentTreeHelper.EncodeNodeName(node.Text) + '/' + id;
                        }
                    }
                    EventMediator.FireEvent(new SelectNodeEvent(id));
                    // Only the first selected node is handled.
                    break;
                }
            }
            finally
            {
                _suppressSelectionBroadcastToDocumentEvent = false;
            }
        }

        /// <summary>
        /// A right-click on a node's selectable area makes that node the only selected and active
        /// node. For a G1Node whose text matches a canvas object, it then raises
        /// ObjectContextClickedEvent with the click point and an empty selection list.
        /// </summary>
        private void ultraTreeDocument_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                UltraTree ultraTree = (sender as UltraTree);
                UIElement elem = ultraTree?.UIElement?.ElementFromPoint(e.Location);
                NodeSelectableAreaUIElement areaUIElement = null;
                // Walks up from the element under the cursor, so a click on any element nested
                // inside the selectable area counts.
                while (elem != null)
                {
                    areaUIElement = elem as NodeSelectableAreaUIElement;
                    if (areaUIElement != null)
                    {
                        break;
                    }
                    elem = elem.Parent;
                }

                if (areaUIElement != null)
                {
                    UltraTreeNode tnode = ultraTree.GetNodeFromPoint(e.Location);
                    if (tnode != null)
                    {
                        if (ultraTree.ActiveNode != null)
                        {
                            ultraTree.ActiveNode.Selected = false;
                        }
                        tnode.Selected = true;
                        ultraTree.ActiveNode = tnode;
                    }

                    if (!(tnode is G1Node))
                    {
                        return;
                    }

                    ICanvasObject[] canvasObjects = _dataflowController.Canvas.CanvasObjects;
                    ICanvasObject foundObject = DocumentTreeHelper.FindCanvasObject(tnode.Text, canvasObjects);
                    if (foundObject != null)
                    {
                        ICanvasObject[] selectObjects = new ICanvasObject[0];
                        string diagramId = _dataflowController.Canvas.ID;
                        // The click is mapped from tree to screen to canvas coordinates, so the
                        // event carries a point relative to the canvas.
                        Point screenPoint = ultraTreeDocument.PointToScreen(e.Location);
                        Point clickedPoint = _dataflowController.Canvas.PointToClient(screenPoint);

                        EventMediator.FireEvent(new ObjectContextClickedEvent(diagramId, foundObject, clickedPoint, _dataflowController.Canvas.PointClicked, selectObjects));
                    }
                }
            }
        }

        /// <summary>
        /// A double-click on a node's selectable area requests that node's view through
        /// ShowSelectNodeViewEvent. It uses the same id form as AfterSelect: the encoded text, or
        /// the encoded path from the root for nodes under embedded-flow or process-list parents.
        /// </summary>
        private void ultraTreeDocument_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            UltraTree ultraTree = sender as UltraTree;
            UIElement elem = ultraTree?.UIElement?.ElementFromPoint(e.Location);
            NodeSelectableAreaUIElement areaUIElement = null;
            while (elem != null)
            {
                areaUIElement = elem as NodeSelectableAreaUIElement;
                if (areaUIElement != null)
                {
                    break;
                }
                elem = elem.Parent;
            }

            if (areaUIElement != null)
            {
                UltraTreeNode tnode = ultraTree.GetNodeFromPoint(e.Location);
                string nodeId = DocumentTreeHelper.EncodeNodeName(tnode.Text);
                if (isParentChildNode(tnode))
                {
                    while (tnode.Parent != null)
                    {
                        tnode = tnode.Parent;
                        nodeId = DocumentTreeHelper.EncodeNodeName(tnode.Text) + '/' + nodeId;
                    }
                }
                EventMediator.FireEvent(new ShowSelectNodeViewEvent(nodeId));
            }
        }

    }
}
