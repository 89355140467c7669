using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using log4net;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Controls.Canvas.Objects.Descriptors;
using Elvizo.ESDCommonUI;
using Infragistics.Win.UltraWinToolbars;
using Northwoods.Go;

/*INTENT: This file defines the CanvasControl user control, which holds an instance of the Diagram
* class that contains the elements to be drawn on the plane and provides a context menu for the canvas.
*/
namespace Elvizo.IXNEDEX.Controls.Canvas
{
    /// <summary>
    /// Hosts a Diagram and exposes it through ICanvas and ICanvasFactory. Objects made by the
    /// factory methods receive the mediator held at creation time, so changing EventMediator later
    /// does not reach objects that already exist.
    /// </summary>
    public class CanvasControl : UserControl, ICanvas, ICanvasFactory
    {
        // Path seperator for identify Nodes within a SubGraph by their full path
        private const string pathSeparator = "/";
        private readonly static ILog log = 
            LogManager.GetLogger(typeof(CanvasControl));
        /// <summary>
        /// Filter applied to each ICanvasObject found by IterateCanvasObjects. Only ReturnTrue is
        /// used here, so every canvas object passes.
        /// </summary>
        private delegate bool IterationCondition( object obj );

        #region MEMBERS

        // StatusBar for displaying messages
        private System.Windows.Forms.StatusBar statusBar;
        
        // Internal diagram used for doing all drawing operations
        private Diagram internalDiagram;

		// Toolbars manager
        private ToolBarsManager toolbarsManager;
        
        // Context menu of control
        private PopupMenuTool contextMenu;
        
        // Editing controls
        private IEventMediator eventMediator;

        /// <summary>
        /// Fallback copy of the read-only flag, used when the diagram has no view; otherwise the
        /// view's own flag is the source of truth.
        /// </summary>
        private bool readOnly;

        // Made a member because it was a parameter when handling mouse click, 
        // and some of the handlers only recieves the sender and handlers args
        private Point pointClicked;

        private Container components = null;

        #endregion

        #region PROPERTIES

        // Return an array of all ICanvasObjects that are top level GoObjects on the canvas
        public ICanvasObject[] CanvasObjects
        {
            get
            {
                // Builds a new array on every call. Items in the document that are not
                // ICanvasObject are skipped.
                return IterateCanvasObjects(internalDiagram.DiagramDocument, new IterationCondition(ReturnTrue));
            }
        }

        // Returns an array of all ICanvasObjects that are currently selected on the canvas
        public ICanvasObject[] SelectedCanvasObjects
        {
            get
            {
                // Snapshot of the selection at call time; later selection changes do not alter the
                // returned array.
                return IterateCanvasObjects(internalDiagram.DiagramView.Selection, new IterationCondition(ReturnTrue));
            }
        }

        
        // Gets the Diagram Id
        public string ID
        {
            get { return internalDiagram.ID; }
        }

        // Gets or sets the EventMediator
        public IEventMediator EventMediator
        {
            get 
            { 
                return eventMediator;
            }
            set 
            {
                eventMediator = value;
                // The view, its document and its tools fire events of their own.
                internalDiagram.DiagramView.EventMediator = value;
                internalDiagram.DiagramDocument.EventMediator = value;
                Tools.DefaultToolStrategy toolStrategy = internalDiagram.DiagramView.DiagramToolStrategy as Tools.DefaultToolStrategy;
                if (toolStrategy != null)
                {
                    toolStrategy.EventMediator = value;
                }
            }
        }

        // Gets or sets whether the canvas is currently in read-only mode
        public bool IsReadOnly
        {
            get 
            {
                // Re-reads the view so that a flag changed directly on the view is reported here
                // too.
                if (internalDiagram != null && internalDiagram.DiagramView != null)
                {
                    readOnly = internalDiagram.DiagramView.IsReadOnly;
                }
                return readOnly;
            }
            set 
            {
                // Stored even when there is no view yet, so the value is still returned by the
                // getter.
                readOnly = value;
                if (internalDiagram != null && internalDiagram.DiagramView != null)
                {
                    internalDiagram.DiagramView.IsReadOnly = value;
                }
            }
        }

        // Gets or sets the point for where the context menu should be opened
        public Point PointClicked
        {
            get { return pointClicked; }
            set { pointClicked = value; }
        }
	        
        #endregion
	        
        #region CONSTRUCTORS

        // Provides a diagram to draw on the control
        public CanvasControl(Diagram diagram)
        {
            // Verify that we have a diagram to draw on
            if (diagram == null)
            {
                throw new ArgumentNullException("diagram");
            }

            // Ok, lets build it
            internalDiagram = diagram;
            // Order matters: InitializeComponent docks internalDiagram, so it must be assigned
            // first, and InitializeComponent also creates the status bar.
            InitializeComponent();
            InitializeInternalCanvas();
            InitializeContextMenu();
        } 
        
        #endregion

        #region PUBLIC METHODS
        // Called when enclosing app receives Drop notification
        public void DoDrop(DragEventArgs evt)
        {
            internalDiagram.DiagramView.DoDrop(evt);
        }
        #endregion

        #region PRIVATE METHODS

        // Enables the diagram to listen for drop notification
        private void InitializeInternalCanvas()
        {
            // Obtains the view that's embedded in the diagram (control)
            DiagramView diagramView = internalDiagram.DiagramView;

            // Diagram must implement IDiagramDropClient for this to work
            diagramView.AllowDrop = true;
            // Dragged objects move live during the drag instead of only on drop.
            diagramView.DragsRealtime = true;
        }

        // Setups up the toolbar manager and menus
        private void InitializeContextMenu()
        {
            // Create instances
            toolbarsManager = new ToolBarsManager();
            contextMenu = new PopupMenuTool("contextMenu");

            // One handler serves every tool; the action to run travels in each tool's Tag.
            toolbarsManager.ToolClick += new ToolClickEventHandler(toolbarsManager_ToolClick);

        }

        // Happens when the toolbars manager is asked to execute a tool's action
        private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Only buttons get an ActionHandler in their Tag, so clicking a popup header runs
            // nothing.
            ActionHandler actionHandler = e.Tool.SharedProps.Tag as ActionHandler; // Find action
            if (actionHandler != null) // If it exists, invoke it
            {
                actionHandler.Invoke();
            }
        }

        // Dispose internal members
        protected override void Dispose( bool disposing )
        { 
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (internalDiagram != null)
                {
                    // The view is disposed explicitly before the diagram that contains it.
                    internalDiagram.DiagramView.Dispose();
                    internalDiagram.Dispose();
                }

                if (toolbarsManager != null)
                {
                    // Tools are cleared and the handler detached so no action delegate stays
                    // reachable from the manager.
                    toolbarsManager.Tools.Clear();
                    toolbarsManager.ToolClick 
                        -= new ToolClickEventHandler(toolbarsManager_ToolClick);
                    // contextMenu is created together with toolbarsManager, so it is non-null
                    // whenever this block runs.
                    contextMenu.Tools.Clear();
                }
            }
            base.Dispose( disposing );
        }

        // Build the layout
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // internalDiagram
            // 
            this.internalDiagram.Dock = System.Windows.Forms.DockStyle.Fill;
            this.internalDiagram.Location = new System.Drawing.Point(0, 0);
            this.internalDiagram.Name = "internalDiagram";
            this.internalDiagram.Size = new System.Drawing.Size(496, 332);
            this.internalDiagram.TabIndex = 0;
            // 
            // statusBar
            // 
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.statusBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.statusBar.Location = new System.Drawing.Point(0, 0);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(0, 0);
            this.statusBar.Text = "";
            // 
            // CanvasControl
            // 
            this.Controls.Add(this.internalDiagram);
            this.Controls.Add(this.statusBar);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "CanvasControl";
            this.Controls.SetChildIndex(this.internalDiagram, 0);
            this.Controls.SetChildIndex(this.statusBar, 1);
            this.ResumeLayout(false);
        }

        // Builds and displays context menu based on provided array of ActionItems
        public void ShowContextMenu(ActionItem[] actionItems, Point position)
        {
            // Clear existing tools
            toolbarsManager.Tools.Clear();
            // The menu is rebuilt from scratch on each call so tools from the previous menu do not
            // stay registered under the same keys.
            contextMenu.Tools.Clear();
            // The popup must belong to the manager before ShowPopup can display it.
            toolbarsManager.Tools.Add(contextMenu);

            // Create tools needed for menu items from labels
            if (actionItems != null)
            {
                // With null actionItems the old menu is still cleared, but nothing is shown.
                foreach (ActionItem actionItem in actionItems)
                {
                    // A null parent places the item directly on the context menu.
                    CreateMenuItemFromActionItem(actionItem, null);
                }

                // Show context menu
                Point popupLocation = PointToScreen(position);
                contextMenu.ShowPopup(popupLocation, this);
            }
        }

        // Creates a toolbarsManager_ButtonTool to match an ActionItem
        private ButtonTool CreateButtonFromActionItem( ActionItem actionItem )
        {
            // Key becomes the tool key, so keys must be unique within one menu. Painter must be
            // non-null.
            ButtonTool buttonTool = new ButtonTool(actionItem.Key);
            buttonTool.SharedProps.AppearancesSmall.Appearance.Image = actionItem.Painter.Image;
            buttonTool.SharedProps.Caption = actionItem.Label;
            buttonTool.SharedProps.Tag = actionItem.ActionDelegate;
            return buttonTool;
        }

        // Creates a toolbarsManager_PopupMenu to match an ActionItem
        private PopupMenuTool CreatePopupFromActionItem( ActionItem actionItem )
        {
            PopupMenuTool popupMenu = new PopupMenuTool(actionItem.Key);
            popupMenu.SharedProps.AppearancesSmall.Appearance.Image = actionItem.Painter.Image;
            popupMenu.SharedProps.Caption = actionItem.Label;
            popupMenu.DropDownArrowStyle = DropDownArrowStyle.Segmented;

            // Children always become buttons, so submenus are only one level deep. ActionItems
            // must be non-null here.
            foreach (ActionItem childActionItem in actionItem.ActionItems)
            {
                ButtonTool childButton = CreateButtonFromActionItem(childActionItem);
                toolbarsManager.Tools.Add(childButton);
                popupMenu.Tools.Add(childButton);
            }
            return popupMenu;
        }

        // Decides how an ActionItem should be displayed on the context menu
        private void CreateMenuItemFromActionItem( ActionItem actionItem, PopupMenuTool parentTool )
        {
            // We need to create a tool that matches the action item, a toolbarsManagerButton
            // or a toolbarsManagerPopup
            ToolBase childTool = null;

            // An item with a delegate is a leaf button; an item without one becomes a popup built
            // from its children.
            if (actionItem.ActionDelegate != null)
            {
                childTool = CreateButtonFromActionItem(actionItem);
            }
            else
            {
                childTool = CreatePopupFromActionItem(actionItem);
            }

            if (childTool != null)
            {
                toolbarsManager.Tools.Add(childTool);
                if (parentTool == null) // if parentTool is set, let line below set context menu
                {
                    contextMenu.Tools.Add(childTool);
                }
                else
                {
                    parentTool.Tools.Add(childTool);
                }
            }
        }

        #endregion

        #region ICanvasFactory Members

        // Creates a higher level object, a node, this object is added to the diagrams view, but is is not added to the document and will not be drawn
        public ICanvasNode CreateNode(CanvasNodeDescriptor canvasNodeDescriptor)
        {
            // The node is not added to the document; the caller must pass it to Add before it is
            // drawn. The result is null if the view creates something other than a CanvasNode.
            CanvasNode canvasNode = 
            internalDiagram.DiagramView.CreateNode(canvasNodeDescriptor) as CanvasNode;
            if (canvasNode != null)
            {
                canvasNode.EventMediator = eventMediator;
                return canvasNode;
            }
            else
            {
                return null;
            }
        }

        // Creates a sub graph node and adds it to the view
        public ICanvasNode CreateSubGraphNode(CanvasSubGraphDescriptor descriptor)
        {
            CanvasSubGraph subGraph = 
                internalDiagram.DiagramView.CreateSubGraphNode(descriptor) as CanvasSubGraph;
            if (subGraph != null)
            {
                // Make sure we get notified of when the sub graph is selected
                subGraph.EventMediator = eventMediator;
            }
            return subGraph;
        }

        // Creates a link between two ports (that has yet to be added to the document)
        public ICanvasLink CreateLink(ICanvasPort fromPort, ICanvasPort toPort)
        {
            // Ports that are not IGoPort reach the view as null.
            CanvasLink canvasLink = 
                internalDiagram.DiagramView.CreateLink(fromPort as IGoPort, toPort as IGoPort) as CanvasLink;
            if (canvasLink != null)
            {
                canvasLink.EventMediator = eventMediator;
                return canvasLink;
            }
            else
            {
                return null;
            }      
        }


        #endregion

        #region ICanvas Members

        // Clear the current selection
        public void ClearSelection()
        {
            this.internalDiagram.DiagramView.Selection.Clear();
        }

        // Add or remove an ICanvasObject from selection
        public void SetSelection(ICanvasObject canvasObject, bool select)
        {
            // Make sure we have a valid go object to select
            GoObject goObject = canvasObject as GoObject;
            if (goObject != null)
            {
                if (select)
                {
                    // The Contains checks mean that adding an already selected object, or removing
                    // an unselected one, does nothing.
                    if (!this.internalDiagram.DiagramView.Selection.Contains(goObject))
                    {
                        this.internalDiagram.DiagramView.Selection.Add(goObject);
                    }
                }
                else
                {
                    if (this.internalDiagram.DiagramView.Selection.Contains(goObject))
                    {
                        this.internalDiagram.DiagramView.Selection.Remove(goObject);
                    }
                }
            }
        }

        // Overloaded SetSelection
        public void SetSelection(ICanvasObject canvasObject)
        {
            // Make sure we have a valid go object to select
            GoObject goObject = canvasObject as GoObject;
            if (goObject != null)    
            {
                if (!this.internalDiagram.DiagramView.Selection.Contains(goObject))
                {
                    this.internalDiagram.DiagramView.Selection.Add(goObject);
                    // Focus is only set when the object was newly added.
                    this.internalDiagram.DiagramView.Selection.Focused = true;
                }
            }
        }

        // Determine whether the link closes a cycle
        public bool HasCycle(ICanvasLink link)
		{
            // Walks forward from the output ports of the link's target node. For A.out -> B.in
            // where B.out already links to A.in: B.out leads to node A, A.out equals the start
            // port, so a cycle is reported.
            ICanvasPort start = link.FromCanvasPort;
            ICanvasPort end = link.ToCanvasPort;

            // Recursively search for cycle
            return FoundTargetPort(start, end.CanvasNode.OutputCanvasPorts);
		}

        // Internal method to iterative search cycles
        private bool FoundTargetPort(ICanvasPort startingPort, ICanvasPort[] targetPorts)
        {
            // The port list is only concatenated when debug logging is on, so the string is not
            // built otherwise.
            if (log.IsDebugEnabled)
            {
                string targetStr = string.Empty;
                foreach (ICanvasPort port in targetPorts)
                {
                    targetStr = targetStr + port.ID + ", ";
                }
                log.DebugFormat("Start port={0}, Targets={1}", startingPort.ID, targetStr);
            }

            // Check for leaf nodes
            if (targetPorts.Length == 0)
                return false;

            // Evaluate targetports
            bool foundTarget = false;
            // First checks whether the start port is directly among the targets before following
            // any link.
            foreach (ICanvasPort targetPort in targetPorts)
            {
                if (startingPort.Equals(targetPort))
                {
                    foundTarget = true;
                    break;
                }
            }

            // Check each port if they don't match
            if (!foundTarget)
            {
                foreach (ICanvasPort targetPort in targetPorts)
                {
                    // Skip sub graphs
                    if (targetPort is CanvasSubGraphPort)
                    {
                        // Paths through sub graph ports are not followed, although such a port can
                        // still match the start port in the loop above.
                        continue;
                    }

                    // findTargetPort is only called with outputports, so the resulting links must connect to target nodes
                    // and input ports
                    if (targetPort.CanvasLinks.Length > 0)
                    {
                        foreach (ICanvasLink link in targetPort.CanvasLinks)
                        {
                            // Recurses into the output ports of the node each link points to; the
                            // first hit ends the search.
                            foundTarget = FoundTargetPort(startingPort, link.ToCanvasPort.CanvasNode.OutputCanvasPorts);
                            if (foundTarget)
                            {
                                break;
                            }
                        }
                    }
                    if (foundTarget)
                    {
                        break;
                    }
                }
            }
            return foundTarget;
        }

		// Add a ICanvasObject to the document
        public void Add( ICanvasObject canvasObject )
        {
            if ( canvasObject == null )
            {
                throw new ArgumentNullException( "canvasObject" );
            }
            
            // If a link, we must handle this differently
            if ( canvasObject is ICanvasLink )
            {
                // Links go into the layer DiagramDocument creates before the default layer, so
                // they are drawn beneath nodes.
                internalDiagram.DiagramDocument.LinksLayer.Add(canvasObject as GoObject);
            }
            else
            {
                internalDiagram.DiagramDocument.Add( canvasObject as GoObject );
            }
        }

        // Delete a ICanvasObject from the document
        public void Delete(ICanvasObject canvasObject)
        {
            GoObject goObject = canvasObject as GoObject;
            DiagramDocument document = internalDiagram.DiagramDocument;
            // Objects not in the document are ignored. Removal triggers the document's Changed
            // handler, which raises ObjectDeletedEvent for canvas objects.
            if (document != null && document.Contains(goObject))
            {
                document.Remove(goObject);
            }
        }

        // A general iterator for iterating either the document as a whole
        // or a selection from the view
        private ICanvasObject[] IterateCanvasObjects( IEnumerable enumerable, 
            IterationCondition iterationCondition )
        {
            // Order of the source enumeration is preserved.
            ArrayList objects = new ArrayList();
            foreach( Object obj in enumerable )
            {
                if ( obj is ICanvasObject && iterationCondition( obj ) )
                {
                    objects.Add( obj );
                }
            }
            ICanvasObject[] arrayOfCanvasObjects = new ICanvasObject[objects.Count];
            for( int i = 0; i < objects.Count; i++ )
            {
                arrayOfCanvasObjects[i] = objects[i] as ICanvasObject;
            }
            return arrayOfCanvasObjects;
        }

        // Used for IterateCanvasObjects
        private Boolean ReturnTrue( Object obj )
        {
            return true;
        }

        // Clear the current diagram
        public void Clear()
        {
            if (internalDiagram != null)
            {
                // The view is cleared first, then links, then the remaining document contents.
                internalDiagram.DiagramView.Clear();
				
                if (internalDiagram.DiagramDocument != null)
                {
                    internalDiagram.DiagramDocument.LinksLayer.Clear();
                    internalDiagram.DiagramDocument.Clear();                    
                }
            }
        }

        // Determine if a ICanvasObject is part of the currently drawn canvas
        public bool Contains(ICanvasObject canvasObject)
        {
            bool contains = false;
            // Compares by reference against top-level objects only; a node inside a sub graph is
            // not found.
            foreach (ICanvasObject loCanvasObject in this.CanvasObjects)
            {
                if (canvasObject == loCanvasObject)
                {
                    contains = true;
                    break;
                }
            }

            return contains;
        }

        // Make a specified ICanvasObject visible
        public void MakeVisible(ICanvasObject canvasObject)
        {
            if (canvasObject == null)
            {
                throw new ArgumentNullException("canvasObject");
            }

            GoObject goObject = canvasObject as GoObject;
            if (goObject != null)
            {
                // Scrolls first, then replaces the whole selection with this object.
                internalDiagram.DiagramView.ScrollRectangleToVisible(goObject.Bounds);
				
                this.internalDiagram.DiagramView.Selection.Clear();
                this.internalDiagram.DiagramView.Selection.Add(goObject);
            }
        }

        /// <summary>
        /// The status bar starts at zero size; giving it a height of 20 reveals it above the
        /// diagram, which keeps filling the rest through Fill docking.
        /// </summary>
        public void DisplayStatusMessage(string message)
        {
            internalDiagram.Dock = System.Windows.Forms.DockStyle.Fill;
            internalDiagram.Location = new System.Drawing.Point(0, 20);
            internalDiagram.Name = "internalDiagram";
            internalDiagram.Size = new System.Drawing.Size(496, 332);
            internalDiagram.TabIndex = 0;

            this.statusBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.statusBar.Location = new System.Drawing.Point(0, 0);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(496, 20);
            this.statusBar.Text = message;
        }

        #endregion

        /// <summary>
        /// Select a specific node within the diagram based on the specified label
        /// </summary>
        /// <param name="label">Label of the node to select</param>
        public void SelectNode(string label)
        {
            // Determine if we need to select a SubGraph or a Node
            bool isSubGraph = label.Contains(pathSeparator);

            // Iterate all the items and send to each implementation 
            foreach (ICanvasObject canvasObject in this.CanvasObjects)
            {
                // Check out node types
                if (!isSubGraph)
                {
                    // Convert to nodes and check if on the canvas
                    GoNode canvasNode = canvasObject as CanvasNode;
                    // Sub graphs are GoNodes too, so a plain label can match either kind.
                    if (canvasNode == null)
                    {
                        canvasNode = canvasObject as CanvasSubGraph;
                    }
                    if (canvasNode != null)
                    {
                        // Every match is selected in turn and each clears the previous one, so the
                        // last match wins.
                        SelectCanvasNode(canvasNode, label);
                    }
                }
                // if sub graph check the root if its the right type
                else
                {
                    CanvasSubGraph canvasSubGraph = canvasObject as CanvasSubGraph;
                    if (canvasSubGraph != null)
                    {
                        SelectCanvasSubGraph(canvasSubGraph, label);
                    }
                }
            }
        }

        /// <summary>
        /// Selects a single node from this class
        /// </summary>
        /// <param name="name"></param>
        public void SelectSingleNode(string name)
        {
            // Iterate all the items and send to each implementation 
            foreach (ICanvasObject canvasObject in this.CanvasObjects)
            {
                // Convert to nodes and check if on the canvas
                GoNode canvasNode = canvasObject as CanvasNode;
                if (canvasNode == null)
                {
                    canvasNode = canvasObject as CanvasSubGraph;
                }
                if (canvasNode != null)
                {
                    SelectCanvasNode(canvasNode, name);
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive label match. A match replaces the selection and centres the view
        /// on the node.
        /// </summary>
        private void SelectCanvasNode(GoNode node, string label)
        {
            // compare labels
            if (node.Text.Equals(label))
            {
                ClearSelection();
                SetSelection(node as ICanvasNode);
                this.internalDiagram.Focus();
                this.internalDiagram.DiagramView.DocExtentCenter = node.Center;
            }
        }

        private void SelectCanvasSubGraph(CanvasSubGraph subGraph, string path)
        {
            // For "A/B", segments are ["A","B"], and a CanvasNode labelled "B" directly inside sub
            // graph "A" is selected.
            string[] segments = path.Split(pathSeparator[0]);

            // root node
            if (segments.Length == 1)
            {
                ClearSelection();
                SetSelection(subGraph);
                this.internalDiagram.Focus();
                this.internalDiagram.DiagramView.DocExtentCenter = subGraph.Center;
            }
            else
            {
                // check the root
                if (subGraph.Text.Equals(segments[0]))
                {
                    // Only direct children of the sub graph are examined.
                    GoNodeNodeEnumerator nodes = subGraph.Nodes;
                    foreach (IGoNode node in nodes)
                    {
                        // Check type
                        CanvasNode canvasNode = node as CanvasNode;
                        if (canvasNode != null)
                        {
                            // Send to canvas node
                            SelectCanvasNode(canvasNode, segments[1]);
                        }
                        else
                        {
                            CanvasSubGraph childSubGraph = node as CanvasSubGraph;
                            if (childSubGraph != null)
                            {
                                // Send to sub graph
                                SelectCanvasSubGraph(childSubGraph, path.Substring(segments[0].Length + pathSeparator.Length));
                            }
                        }
                    }
                }
            }
        }

        // Selects a link within the canvas
        public void SelectLink(string channelId)
        {
            // Lets loop
            foreach (ICanvasObject canvasObject in this.CanvasObjects)
            {
                // Matches on ID; if several links share an ID, the last one stays selected.
                CanvasLink canvasLink = canvasObject as CanvasLink;
                if (canvasLink != null && canvasLink.ID.Equals(channelId))
                {
                    ClearSelection();
                    SetSelection(canvasObject);
                    this.internalDiagram.Focus();
                    this.internalDiagram.DiagramView.DocExtentCenter = canvasLink.Center;
                }

            }            
        }                
    }
}
