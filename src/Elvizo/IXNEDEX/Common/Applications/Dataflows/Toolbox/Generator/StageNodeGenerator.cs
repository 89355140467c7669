/*
 * Builds draggable toolbox nodes for stages found in the stage map. Each node gets a stage spec, a
 * painter obtained from the painter manager, and a label derived from the painter's label and the
 * stage name. An unknown name returns null and writes an error to the log.
 */
using System;
using log4net;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.NodeSpecs;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Managers.Painters;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator
{
	public class StageNodeGenerator
	{
		private static readonly ILog log = LogManager.GetLogger( typeof( StageNodeGenerator ) );

		StageInfoMap stageInfoMap;
		PainterManager painterManager;

		public StageNodeGenerator( StageInfoMap map, PainterManager manager )
		{
			if ( map == null )
				throw new System.ArgumentNullException( "map" );

			stageInfoMap = map;
			painterManager = manager;
		}

		public G1Node CreateNode( string stageName )
		{
			G1Node node = null;
			StageInfo stageInfo = stageInfoMap[ stageName ];
			if ( stageInfo != null )
			{
				log.DebugFormat( "Name - {0}, View - {1}", stageInfo.Name, stageInfo.ConsoleItem.ViewDefinition );

				// Each call adds the stage's painter definition again and fetches the painter by
				// the returned id; nothing is cached here.
				string id = painterManager.Add( stageInfo.ConsoleItem.PainterDefinition );
				IPainter painter = painterManager.Get( id );

				StageNodeStrategy strategy = new StageNodeStrategy( new StageSpec( stageInfo.Name ) )
				{	
					Name = stageInfo.Name,
					Painter = painter,
					NodeType = StageNodeStrategy.ToolboxNodeType.Draggable
				};

				string label = strategy.Painter.Label;
				string typeName = stageInfo.Descriptor.typeName;
				// The same rule as in AbstractStageFilter: painter label "Sort", type "sort" and
				// name "sort2" give "Sort2"; a name that does not contain the type name becomes
				// the label.
				if ( !string.IsNullOrEmpty( typeName ) && !typeName.Equals( stageName ) )
				{
					if ( stageName.Contains( typeName ) )
						label += stageName.Substring( typeName.Length );
					else
						label = stageName;
				}

				node = new G1Node( strategy ) { Text = label };
				log.DebugFormat( "Text - {0}", node.Text );
			}
			else
				log.ErrorFormat( "Error trying to generate node for stage named {0}", stageName );

			return node;
		}

		/// <summary>
		/// The filters use this to read a painter's folder and label before any node is built.
		/// </summary>
		public IPainter GetPainter( StageInfo stageInfo )
		{
			string id = painterManager.Add( stageInfo.ConsoleItem.PainterDefinition );
			return painterManager.Get( id );
		}
	}
}
