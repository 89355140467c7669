using System.Collections;

namespace Elvizo.IXNEDEX.ApplicationShell.Docking
{
	/// <summary>
	/// This class represents a collection of IDockPane interface references
	/// </summary>
	public class DockPaneCollection : CollectionBase
	{
		/// <summary>
		/// This property returns a reference to an IDockPane object that is the item at the specified index
		/// </summary>
		public IDockPane this[int index]
		{
			// A null entry or an item that is not an IDockPane comes back as null here rather than
			// throwing.
			get	{return List[index] as IDockPane;}
			set	{List[index] = value;}
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public DockPaneCollection()
		{

		}

		/// <summary>
		/// Constructor that allows static initialization of the collection with an array of IDockPane references
		/// </summary>
		/// <param name="dockPanes"></param>
		public DockPaneCollection(IDockPane[] dockPanes)
		{
			// A null array leaves the collection empty, because AddRange ignores null.
			AddRange(dockPanes);
		}

		/// <summary>
		/// Adds an IDockPane reference to the tail of the collection
		/// </summary>
		/// <param name="dockPane"></param>
		/// <returns></returns>
		public int Add(IDockPane dockPane)
		{
			// Returns the index of the new item, so the first Add returns 0. Duplicates and null
			// references are stored like any other item.
			return List.Add(dockPane);
		}

		/// <summary>
		/// Adds an array of IDockPane references to the tail of the collection
		/// </summary>
		/// <param name="dockPanes"></param>
		public void AddRange(IDockPane[] dockPanes)
		{
			if (dockPanes != null)
			{
				// Items are added one at a time in array order; null elements inside the array are
				// still added.
				foreach (IDockPane dockPane in dockPanes) Add(dockPane);
			}
		}

		/// <summary>
		/// Removes an IDockPane reference from the collection
		/// </summary>
		/// <param name="dockPane"></param>
		public void Remove(IDockPane dockPane)
		{
			// Only the first match, found by Equals, is removed.
			List.Remove(dockPane);
		}

		/// <summary>
		/// Inserts an IDockPane reference at a particular location in the collection
		/// </summary>
		/// <param name="index"></param>
		/// <param name="dockPane"></param>
		public void Insert(int index, IDockPane dockPane)
		{
			// An index from 0 to Count is valid; using Count appends to the end.
			List.Insert(index, dockPane);
		}
	}
}
