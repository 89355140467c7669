/*
 * Supplies toolbox nodes for the two built-in entries named exactly "input" and "output". Each
 * method tests only for "input" and treats any other name as output, so the methods rely on
 * Applies having matched first. Input gets an input spec, an input icon and the input resource
 * label, and output gets the matching counterparts.
 */
using log4net;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.NodeSpecs;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator.Populators
{
	public class BuiltInNodePopulator : IToolboxNodePopulator
	{
		private static readonly ILog log = LogManager.GetLogger( typeof( BuiltInNodePopulator ) );

		public bool Applies( string name, bool builtIn )
		{
			return builtIn && ( IsInput( name ) || IsOutput( name ) );
		}

		public object CreateDraggingObject( string name, bool builtIn )
		{
			// The spec's flag is true for input and false for output.
			return new BuiltInSpec( IsInput( name ) );
		}

		public IPainter CreateNodePainter( string name, bool builtIn )
		{
			IPainter painter = null;
			if ( IsInput( name ) )
				painter = new DefaultPainter( "document_into.png" );
			else
				painter = new DefaultPainter( "document_out.png" );

			return painter;
		}

		public string CreateNodeLabel( string name, bool builtIn )
		{
			string label = string.Empty;
			if ( IsInput( name ) )
				label = Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Properties.Resources.InputLabel;
			else
				label = Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Properties.Resources.OutputLabel;

			return label;
		}

		public INodeStrategy CreateStrategy( string name, bool builtIn )
		{
			return new StageNodeStrategy( CreateDraggingObject( name, builtIn ) )
			{
				NodeType = StageNodeStrategy.ToolboxNodeType.Draggable,
				Name = name,
				Painter = CreateNodePainter( name, builtIn )
			};
		}

		private bool IsInput( string name )
		{
			return name == "input";
		}

		private bool IsOutput( string name )
		{
			return name == "output";
		}
	}
}
