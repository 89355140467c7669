/*
 * Node strategy for a toolbox stage entry that cannot be dragged, visible only inside this
 * assembly. It mirrors StageNodeStrategy: it has its own ToolboxNodeType enum and the same
 * settable Name, Painter, NodeType, mediator and sort settings. IsDraggable is always false,
 * whatever NodeType holds. No painter is created in the constructor, so Painter stays null until a
 * caller sets it.
 */
using System;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Dataflows.Stages;
using CommonUtils.Assist;
using System.Collections;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing;

using Infragistics.Win.UltraWinTree;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox
{
	internal class StageNodeErrorStrategy : INodeStrategy, IEventSubscriber
	{
		#region types

		public enum ToolboxNodeType
		{
			Folder,
			Draggable
		}

		public string Name
		{
			get { return stageName; }
			set { stageName = value;  }
		}


		#endregion

		#region nested types
		#endregion

		#region attributes
		private IEventMediator eventMediator;
		private IPainter painter;
		private ToolboxNodeType nodeType;
		private object dragObject;
		private string stageName;
		private IComparer sortComparer;
		private SortType sortType;
		#endregion

		#region constructors

		/// <summary>
		/// A null drag object throws ArgumentNullException. The object is still kept and returned
		/// by DragObject even though the node cannot be dragged.
		/// </summary>
		public StageNodeErrorStrategy(object draggingObject)
		{
			if (draggingObject == null)
				throw new ArgumentNullException("draggingObject");

			this.dragObject = draggingObject;
			this.sortComparer = new ToolboxNodeComparer();
		}

		#endregion

		#region public member functions

		public IEventMediator EventMediator
		{
			get { return eventMediator; }
			set { eventMediator = value; }
		}

		/// <summary>
		/// Defaults to Folder, the first enum member, until set.
		/// </summary>
		public ToolboxNodeType NodeType
		{
			get { return nodeType; }
			set { nodeType = value; }
		}

		public bool IsDraggable
		{
			get { return false; }
		}

		public bool IsSelectable
		{
			get { return true; }
		}

		public void Selected()
		{

		}

		public object DragObject
		{
			get { return dragObject; }
		}

		public IPainter Painter
		{
			get { return painter; }
			set { painter = value; }
		}

		public IComparer SortComparer
		{
			get { return sortComparer; }
			set { sortComparer = value; }
		}

		public SortType Sort
		{
			get{ return sortType; }
			set{ sortType = value; }
		}
		#endregion
	}
}
