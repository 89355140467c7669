/*
 * Node strategy for a draggable report entry in the toolbox. It holds the object handed over when
 * the node is dragged, starts with a document icon painter and sorts with a ToolboxNodeComparer.
 * Name, Painter, the event mediator and the sort settings are plain settable values, and selection
 * does nothing.
 */
using System;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Dataflows.Stages;
using CommonUtils.Assist;
using System.Collections;
using Infragistics.Win.UltraWinTree;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox
{
    public class ReportNodeStrategy : Common.Applications.Trees.Nodes.INodeStrategy, IEventSubscriber
	{
			private IEventMediator eventMediator;
			private IPainter painter;
			private object dragObject;
			private string reportName;
			private IComparer sortComparer;
			private SortType sortType;

			/// <summary>
			/// The drag object is required, and a null one throws ArgumentNullException. Name stays
			/// null until it is set.
			/// </summary>
			public ReportNodeStrategy(object draggingObject)
			{
				if (draggingObject == null)
					throw new ArgumentNullException("draggingObject");

				this.dragObject = draggingObject;
				this.painter = new DefaultPainter("document.png");
				this.sortComparer = new ToolboxNodeComparer();
			}

			public bool IsDraggable
			{
				get { return true; }
			}

			public bool IsSelectable
			{
				get {  return true; }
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

			public string Name
			{
				get { return reportName; }
				set { reportName = value; }
			}

			public IEventMediator EventMediator
			{
				get { return eventMediator; }
				set { eventMediator = value; }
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
	}
}
