/*
 * Supplies the default behaviour that G1Node's parameterless constructor uses: nodes paint with
 * component.png, can be dragged and selected, and hand over the strategy itself as the drag
 * object. Each instance is named by a fresh GUID and keeps whatever event mediator G1Node forwards
 * to it. Children sort with a culture-aware, case-insensitive comparer that can be replaced
 * through SortComparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Managers.Painters;

namespace Elvizo.IXNEDEX.Common.Applications.Trees.Nodes
{
	/// <summary>
	/// Node Strategy for simple functionality
	/// </summary>
	public class SimpleNodeStrategy : INodeStrategy
    {
        private IEventMediator eventMediator;
        private IPainter defaultPainter;
        private string name = string.Empty;
        private IComparer comparer;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public SimpleNodeStrategy()
        {
            defaultPainter = new DefaultPainter("component.png");
            name = Guid.NewGuid().ToString();
            // G1Node copies this comparer into Nodes.Override.SortComparer only in its
            // constructor, so replacing it later through the SortComparer setter does not affect a
            // node that already exists.
            comparer = new CaseInsensitiveComparer(System.Globalization.CultureInfo.CurrentCulture);
        }

        #region NodeStrategy Members

        public string Name
        {
            get
            {
                return name;
            }
        }

        public bool IsDraggable
        {
            get
            {
                return true;
            }
        }

        public bool IsSelectable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Does Nothing.
        /// </summary>
        public void Selected()
        {
        }

        public object DragObject
        {
            get
            {
                // The drop target receives this SimpleNodeStrategy instance itself, not the node
                // or a separate payload.
                return this;
            }
        }

        #endregion

        #region IEventSubscriber Members

        /// <summary>
        /// This node strategy does not need an event mediator because
        /// it doesn't receive any events, it only publishes events.
        /// </summary>
        public IEventMediator EventMediator
        {
            get
            {
                return eventMediator;
            }
            set
            {
                // Stores the mediator that G1Node.EventMediator forwards, whereas
                // ErrorNodeStrategy discards it.
                eventMediator = value;
            }
        }

        #endregion

        #region INodeStrategy Members

        public IPainter Painter
        {
            get
            {
                return defaultPainter;
            }
        }

        public IComparer SortComparer
        {
            get
            {
                return comparer;
            }
            set
            {
                // This setter is not part of INodeStrategy, so it can be reached only through a
                // SimpleNodeStrategy reference.
                comparer = value;
            }
        }

        public Infragistics.Win.UltraWinTree.SortType Sort
        {
            get
            {
                return Infragistics.Win.UltraWinTree.SortType.Default;
            }
        }

        #endregion
    }
}
