using System;
using Elvizo.IXNEDEX.Common.Applications.Trees.Generators.Filter;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Infragistics.Win.UltraWinTree;
using Spring.Objects.Factory;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator
{
	/// <summary>
	/// Spring factory of a folder node of the toolbox XML: the children that its filters add, then
	/// its child nodes in order.
	/// </summary>
	public class FolderNodeGenerator : IFactoryObject
	{
		G1Node node = null;
		string name;

		public FolderNodeGenerator( string name )
		{
			if ( name == null )
				throw new ArgumentNullException( "name" );

			this.name = name;
		}

		public G1Node[] Nodes { get; set; }

		public IChildrenNodeFilter[] Filters { get; set; }

		#region IFactoryObject Members

		/// <summary>
		/// The folder is built and filled on first request and then cached.
		/// </summary>
		public object GetObject()
		{
			if ( node == null )
			{
				node = new G1Node( new FolderNodeStrategy( name ) { Sort = SortType.Ascending } ) { Text = name, Key = name };
				foreach ( IChildrenNodeFilter filter in Filters ?? new IChildrenNodeFilter[ 0 ] )
					filter.FilterNodeChildren( node );

				foreach ( G1Node child in Nodes ?? new G1Node[ 0 ] )
					node.Nodes.Add( child );
			}

			return node;
		}

		public Type ObjectType
		{
			get { return typeof( G1Node ); }
		}

		public bool IsSingleton
		{
			get { return true; }
		}

		#endregion
	}
}
