/*
 * Gives a G1Node the behaviour of an error entry: it paints with error_24.png, cannot be dragged
 * or selected, offers no drag object and does nothing when Selected is called. Each instance is
 * named by a fresh GUID, and children sort with a culture-aware, case-insensitive comparer and the
 * default sort type.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;

namespace Elvizo.IXNEDEX.Common.Applications.Trees.Nodes
{
	/// <summary>
	/// Node Strategy for Error Handling
	/// </summary>
    public class ErrorNodeStrategy : INodeStrategy, IEventSubscriber
    {
        private IEventMediator eventMediator;
        private IPainter defaultPainter;
        private string name = string.Empty;
        private CaseInsensitiveComparer comparer;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ErrorNodeStrategy()
        {
            defaultPainter = new DefaultPainter("error_24.png");
            // A new GUID per instance gives every error node its own Name, even when several are
            // created together.
            name = Guid.NewGuid().ToString();
            // CurrentCulture is captured once here, so a later change of the thread's culture does
            // not change this comparer.
            comparer = new CaseInsensitiveComparer(System.Globalization.CultureInfo.CurrentCulture);
        }

        #region NodeStrategy Members

        public bool IsDraggable
        {
            get
            {
                // G1Node.IsDraggable returns this value, so the tree cannot start a drag from an
                // error node.
                return false;
            }
        }

        public bool IsSelectable
        {
            get
            {
                // G1Node.IsSelectable returns this value, so an error node cannot become selected
                // and Selected is never reached through G1Node.Selected.
                return false;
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
                return null;
            }
        }

        public IPainter Painter
        {
            get
            {
                return defaultPainter;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public IComparer SortComparer
        {
            get
            {
                return comparer;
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
            // The assigned value is discarded, so eventMediator is never set in this class and the
            // getter returns null even after G1Node.EventMediator forwards a mediator.
            set
            {

            }
        }

        #endregion
    }
}
