using System;
using System.Drawing;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

namespace Elvizo.IXNEDEX.Common.Applications.Trees.Nodes
{
	/// <summary>
	/// All Tree Nodes should inherit from only this node class.  This
	/// brings consistency accross the application and allows for easy swap in
	/// and out of node implementations
	/// </summary>
	public class G1Node : UltraTreeNode
	{
		private IEventMediator eventMediator;
		private INodeStrategy nodeStrategy;
		/// <summary>
		/// Set and read by callers only; nothing in this class uses it.
		/// </summary>
		private string serverId;

		public string ServerId
		{
			get { return serverId; }
			set { serverId = value; }
		}

		/// <summary>
		/// Retrieves the <c>INodeStrategy</c> for the node.
		/// </summary>
		public INodeStrategy NodeStrategy
		{
			get
			{
				return nodeStrategy;
			}
		}

        /// <summary>
        /// Retrieves the Node image.
        /// </summary>
        public Image Image
        {
            // Returns null when the appearance image is not an Image, such as an index or when
            // unset.
            get { return Override.NodeAppearance.Image as Image; }
        }

        /// <summary>
        /// Retrieves the Node <c>IPainter</c>.
        /// </summary>
        public IPainter Painter
        {
            // Reads from the strategy each time, so a node always reflects its current strategy's
            // painter.
            get { return nodeStrategy.Painter; }
        }

		#region IEventSubscriber Members

		/// <summary>
		/// Gets and Sets the <c>IEventMediator</c> for the node.  When the <c>IEventMediator</c>
		/// is set on the node it is automatically set on the node strategy.
		/// </summary>
		public IEventMediator EventMediator
		{
			get
			{
				return eventMediator;
			}
			// The strategy receives the same mediator; its setter decides whether it keeps it.
			set
			{
				eventMediator = value;
				nodeStrategy.EventMediator = value;
			}
		}

		#endregion IEventSubscriber Members

		#region INodeStategy implementation

		/// <summary>
		/// Drag and select behaviour is delegated entirely to the strategy so node types differ
		/// only by strategy.
		/// </summary>
		public override bool IsDraggable
		{
			get
			{
				return nodeStrategy.IsDraggable;
			}
		}

		public override bool IsSelectable
		{
			get
			{
				return nodeStrategy.IsSelectable;
			}
		}

		public string Tooltip
		{
			get { return Painter.Tooltip; }
		}

		#endregion

		/// <summary>
		/// A parameterless node gets a simple strategy: draggable, selectable, component image.
		/// </summary>
		public G1Node() : this(new SimpleNodeStrategy())
		{
		}

		/// <summary>
        /// Constructor.  Initializes the image and sets the node's sort type bases
        /// upon the default values from the node strategy.
        /// </summary>
        /// <param name="strategy">
        /// The node strategy to encapsulate within the newly created
        /// G1Node object.  The strategy provides the painter logic used to 
        /// determine the image, as well as the behavior of the node within
        /// the tree.
        /// </param>
        public G1Node(INodeStrategy strategy)
        {
            // The parameter name reported differs from the argument name "strategy".
            if (strategy == null)
            {
                throw new System.ArgumentNullException("nodeStrategy");
            }

            nodeStrategy = strategy;
            // The strategy must be stored first because SetImage reads it.
            SetImage();

            // These settings govern how this node's children are sorted, not the node itself.
            Nodes.Override.SortComparer = strategy.SortComparer;
            Nodes.Override.Sort = strategy.Sort;

        }

        /// <summary>
        /// Sets the node image
        /// </summary>
        private void SetImage()
        {
            // Copies the painter's current image; later painter changes show only after
            // ResetImage.
            Override.NodeAppearance.Image = nodeStrategy.Painter.Image;
        }

        /// <summary>
        /// Called by the IPainter to let the node know that it needs to reset
        /// its image.
        /// </summary>
        public void ResetImage()
        {
            SetImage();
        }

        /// <value>
        /// Retrieves whether the node is selected or not.
        /// </value>
        public override bool Selected
        {
            get
            {
                return base.Selected;
            }
            set
            {
                base.Selected = value;
                // Reads back the base value, so the strategy is only notified when the selection
                // actually took effect, not on deselect.
                if (this.Selected)
                {
                    nodeStrategy.Selected();
                }
            }
        }
	}
}
