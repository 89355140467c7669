/*
 * Node strategy for draggable stage, built-in and report entries in the toolbox.
 * DocumentTreeHelper gives it a StageSpec, BuiltInSpec or ReportSpec as the drag object and sets
 * Name, Painter and NodeType. IsDraggable is always true whatever NodeType says, and selection
 * does nothing. No painter is created here, so Painter is null until assigned;
 * DocumentTreeHelper.BuildNode reads Painter.Label right after assigning it.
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
	public class StageNodeStrategy : INodeStrategy, IEventSubscriber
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
			set { stageName = value; }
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
		/// The spec handed over on drag is required, and null throws ArgumentNullException. Sorting
		/// defaults to a ToolboxNodeComparer.
		/// </summary>
		public StageNodeStrategy(object draggingObject)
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
            set { this.eventMediator = value; }
		}

		/// <summary>
		/// Defaults to Folder until set; DocumentTreeHelper sets Draggable on every node it builds.
		/// </summary>
		public ToolboxNodeType NodeType
		{
			get { return this.nodeType; }
			set { this.nodeType = value; }
		}

		public bool IsDraggable
		{
			get { return true; }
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
			get { return sortType; }
			set { sortType = value; }
		}
		#endregion
	}
}
