/*
 * Declares one operation, FilterNodeChildren, through which a filter such as FolderFilter fills a
 * G1Node with children.
 */
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;


namespace Elvizo.IXNEDEX.Common.Applications.Trees.Generators.Filter
{
	public interface IChildrenNodeFilter
	{
		void FilterNodeChildren(G1Node node);
	}
}
