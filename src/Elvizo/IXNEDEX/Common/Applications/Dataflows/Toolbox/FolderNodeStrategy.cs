/*
 * Node strategy for a non-draggable toolbox folder. It draws a folder icon labelled with the
 * folder name, is selectable, carries no drag object and does nothing on selection. Sorting uses a
 * ToolboxNodeComparer and SortType.Default unless changed through the setters.
 */
using System;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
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
	public class FolderNodeStrategy : INodeStrategy, IEventSubscriber
	{
		private IEventMediator eventMediator;
		private IPainter painter;
		private SortType sort;
		private IComparer sortComparer;
		private string name = string.Empty;

        public string Name
        {
            get { return name; }
        }


		/// <summary>
		/// A null folder name throws ArgumentNullException. The name serves both as Name and as the
		/// painter's label.
		/// </summary>
		public FolderNodeStrategy(string folderName)
		{
			if (folderName == null)
				throw new ArgumentNullException("folderName");

			this.name = folderName;
			this.painter = new DefaultPainter("folder.png", false, folderName);
			this.sortComparer = new ToolboxNodeComparer();
			sort = SortType.Default;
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

		/// <summary>
		/// Null because this node is never draggable.
		/// </summary>
		public object DragObject
		{
			get { return null; }
		}

		public IPainter Painter
		{
			get { return painter; }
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
			get{ return sort;}
			set{ sort = value;}
		}
	}
}
