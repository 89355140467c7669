/*
 * Contract for one kind of toolbox entry: a check whether it handles a name, plus builders for the
 * drag object, painter, label and node strategy.
 */
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Elvizo.IXNEDEX.Managers.Painters;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator.Populators
{
	public interface IToolboxNodePopulator
	{
		/// <summary>
		/// Callers try populators in order and use the first one for which this returns true.
		/// </summary>
		bool Applies( string name, bool builtIn );
		object CreateDraggingObject( string name, bool builtIn );
		IPainter CreateNodePainter( string name, bool builtIn ); 
		string CreateNodeLabel( string name, bool builtIn ); 
		INodeStrategy CreateStrategy( string name, bool builtIn );
	}
}
