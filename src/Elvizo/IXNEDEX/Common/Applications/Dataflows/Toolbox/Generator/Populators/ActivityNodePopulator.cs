/*
 * Supplies the toolbox node for the built-in entry named exactly "genericactivity": an activity
 * spec to drag, a gear icon and a fixed label taken from the resources.
 */
using Elvizo.IXNEDEX.Common.Applications.Dataflows.NodeSpecs;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Elvizo.IXNEDEX.Managers.Painters;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator.Populators
{
	public class ActivityNodePopulator : IToolboxNodePopulator
	{
		public bool Applies( string name, bool builtIn )
		{
			return builtIn && IsGenericActivity( name );
		}

		public object CreateDraggingObject( string name, bool builtIn )
		{
			return new ActivitySpec( name );
		}

		public IPainter CreateNodePainter( string name, bool builtIn )
		{
			return new DefaultPainter( "gear.png" );
		}

		public string CreateNodeLabel( string name, bool builtIn )
		{
			return Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Properties.Resources.ActivityLabel;
		}

		/// <summary>
		/// Passes false for builtIn; none of these methods read that flag, so the result is the
		/// same either way.
		/// </summary>
		public INodeStrategy CreateStrategy( string name, bool builtIn )
		{
			return new StageNodeStrategy( this.CreateDraggingObject( name, false ) )
			{
				NodeType = StageNodeStrategy.ToolboxNodeType.Draggable,
				Name = name,
				Painter = CreateNodePainter( name, false )
			};
		}

		private bool IsGenericActivity( string name )
		{
			return name == "genericactivity";
		}
	}
}
