using System.Collections;

using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Managers.Painters;

namespace Elvizo.IXNEDEX.Common.Applications.Trees.Nodes
{
	/// <summary>
	/// The base interface for all node strategies. Strategies are classes
    /// containing the logic for strategies created in the G1Node base class.
    /// They allow for easy switching out of node types within the tree, and
    /// decouple the painter logic (determining what image to add) from the
    /// node.  Defining different subclasses of an interface counts as a
    /// 'Strategy' pattern.
	/// </summary>
	public interface INodeStrategy : IEventSubscriber
	{
        /// <summary>
        /// Gets whether a node is draggable or not.
        /// </value>
        bool IsDraggable
        {
            get;
        }

        /// <summary>
        /// Gets whether a node is selectable or not.
        /// </value>
        bool IsSelectable
        {
            get;
        }

        /// <summary>
        /// Called by G1Node after the node has become selected.
        /// </summary>
        void Selected();

        /// <summary>
        /// The object to pass to the GetDataObject method when node dragging
        /// is enabled.
        /// </summary>
        object DragObject
        {
            get;
        }

        /// <summary>
        /// Retrieves the Node's <c>IPainter</c>
        /// </summary>
        IPainter Painter
        {
            get;
        }

        /// <summary>
        /// Retrieves the name associated with the given node.
        /// </summary>
        string Name
        {
            get;
        }

        /// <summary>
        /// Copied onto the node's children when the node is built, so later changes here are not
        /// seen.
        /// </summary>
        IComparer SortComparer
        {
            get;
        }

        /// <summary>
        /// Copied onto the node's children with SortComparer at construction.
        /// </summary>
        Infragistics.Win.UltraWinTree.SortType Sort
        {
            get;
        }
	}
}
