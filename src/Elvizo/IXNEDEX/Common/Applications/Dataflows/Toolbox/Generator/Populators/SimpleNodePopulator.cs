/*
 * Fallback populator that accepts every name, drags the bare name string, shows a component icon
 * and uses the name as the label.
 */
using Elvizo.IXNEDEX.Common.Applications.Dataflows.NodeSpecs;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Elvizo.IXNEDEX.Managers.Painters;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator.Populators
{
	public class SimpleNodePopulator : IToolboxNodePopulator
	{
		public bool Applies( string name, bool builtIn )
		{
			return true;
		}

		public object CreateDraggingObject( string name, bool builtIn )
		{
			return name;
		}

		public IPainter CreateNodePainter( string name, bool builtIn )
		{
			return new DefaultPainter( "component.png" );
		}

		public string CreateNodeLabel( string name, bool builtIn )
		{
			return name;
		}

		public INodeStrategy CreateStrategy( string name, bool builtIn )
		{
			// This strategy carries no name, painter or drag object.
			return new SimpleNodeStrategy();
		}
	}
}
