using System;
using log4net;
using Northwoods.Go;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Controls.Canvas.Events;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Controls.Canvas
{
	/// <summary>
	/// Document with its own links layer below the nodes, a top layer above them, an undo manager
	/// and a GUID id. It reports deleted canvas objects through the event mediator.
	/// </summary>
	public class DiagramDocument : GoDocument
    {
        #region Members

        // Change hint for an object removed from the document
        private const int RemovedObjectHint = 903;

        // Change hint for a relationship change after it happened
        private const int RelationshipAfterHint = 901;

        // Change sub hint for a node removed from a sub graph
        private const int SubGraphNodeRemovedSubHint = 1052;

        // Each diagram should also carry an unique ID that is added to all object created for management purposes.
        private string id = string.Empty;

        /// <summary>
        /// Events are fired only when this is set.
        /// </summary>
        private IEventMediator eventMediator;

        // Layer holding the node that is currently kept on top
        private GoLayer topLevelLayer;
        #endregion

        #region Properties

        // Event Mediator gets or sets a document reference to the EventMediator provided to the canvas
        public IEventMediator EventMediator
        {
            get 
            {
                return eventMediator; 
            }
            set
            {
                eventMediator = value;
            }
        }

        // Get the ID of the diagram
        public string ID
        {
            get { return id; }
        }

        #endregion

        #region Constructors

        public DiagramDocument()
        {
            // Insert a layer for links
            GoLayer newLayer = Layers.CreateNewLayerBefore(DefaultLayer);
            // The top layer comes after the default layer, so its node is drawn above all others.
            topLevelLayer = Layers.CreateNewLayerAfter(DefaultLayer);
            
            // assign the Layer to be the specified links layer 
            LinksLayer = newLayer;

            // Create a new undo manager 
            UndoManager = new GoUndoManager();

            // Set layers that can be resized
            DefaultLayer.AllowResize = true;
            // LinksLayer must be assigned before this line is reached.
            LinksLayer.AllowResize = true;

            // Do not allow reshape of whole document
            AllowReshape = false;

            // Create a unique id
            id = Guid.NewGuid().ToString();

            // Add object changed listener
            AddChangedEventHandler();
        }
        /// <summary>
        /// Moves the previous top level nodes back to the default layer and places the node on top,
        /// unless it belongs to a sub graph
        /// </summary>
        /// <param name="node"></param>
        public void MakeTopLevel(GoNode node)
        {
            // Earlier top-level nodes go back to the default layer before the new one is promoted.
            foreach (GoNode topLevelItem in topLevelLayer.CopyArray())
            {
                this.DefaultLayer.Add(topLevelItem);
            }

            //make node top level       
            if (node != null && !(node.TopLevelObject is GoSubGraph))
                {
                    // Nodes inside a sub graph stay where they are; a null node only demotes the
                    // earlier ones.
                    topLevelLayer.Add(node);
                }
            }

        #endregion

        #region Private methods

        // Only added if non-null 
        private void FireEvent(IApplicationEvent applicationEvent)
        {
            if (eventMediator != null)
            {
                eventMediator.FireEvent(applicationEvent);
            }
        }

        #endregion

        #region Document event handling
        private static readonly ILog log = LogManager.GetLogger(typeof(DiagramDocument));

        private void OnDiagramDocumentChanged( Object sender, GoChangedEventArgs e )
        {
            if (e.Hint == RemovedObjectHint) // Hint for deleting objects
            {
                log.Debug( "RemovedObject" );
                if ( e.GoObject is ICanvasObject ) // If the object being deleted is a canvasObject
                {
                    log.Debug( "Canvas object being removed" );
                    // Only ICanvasObject removals are reported, tagged with this document's id.
                    this.FireEvent( new ObjectDeletedEvent( id, e.GoObject as ICanvasObject ) );
                }
                
            }
            // Rather than explicity adding subgraph children to the diagram, we simply verify
            // that objects being removed from subgraphs are fully deleted
            else if (e.GoObject is CanvasSubGraph && // Object we are monitering, object deleted from subgraph
                    e.Hint == RelationshipAfterHint && // Hint for deleting and adding objects
                    e.SubHint == SubGraphNodeRemovedSubHint)
            {
                log.Debug("Canvas child object being removed");
                // The removed child comes from OldValue; if it is not an ICanvasObject, the event
                // carries null.
                FireEvent(new ObjectDeletedEvent(id, e.OldValue as ICanvasObject));
            }
            }
        /// <summary>
        /// Called once by the constructor; a second call would raise every event twice.
        /// </summary>
        public void AddChangedEventHandler() 
            {
            this.Changed += new GoChangedEventHandler(OnDiagramDocumentChanged);
            }

        public void RemoveChangedEventHandler() 
            {
            this.Changed -= new GoChangedEventHandler(OnDiagramDocumentChanged);
            }

        #endregion
    }
}
