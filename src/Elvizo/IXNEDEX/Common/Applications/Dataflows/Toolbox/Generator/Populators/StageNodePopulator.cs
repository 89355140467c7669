/*
 * Supplies toolbox nodes for names found in the stage map. Painters are registered with the
 * painter manager from each stage's painter definition and cached by name, so the painter and
 * label calls for one name register it only once per populator. A stage whose console item has
 * errors still gets a draggable node, but through an error strategy whose painter wraps the normal
 * one with an error status text.
 */
using System;
using System.Collections;
using log4net;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.NodeSpecs;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.Core.ExtensionMethods;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator.Populators
{
	public class StageNodePopulator : IToolboxNodePopulator
	{
		private static readonly ILog log = LogManager.GetLogger( typeof( StageNodePopulator ) );

		PainterManager painterManager;
		StageInfoMap stageInfoMap;
		/// <summary>
		/// Cache from stage name to painter. Entries are never removed, so this instance does not
		/// see a later change to a painter definition.
		/// </summary>
		Hashtable painterMap;

		public StageNodePopulator( PainterManager manager, StageInfoMap newStageInfoMap )
		{
			if ( manager == null )
				throw new System.ArgumentNullException( "manager" );

			if ( newStageInfoMap == null )
				throw new System.ArgumentNullException( "newStageInfoMap" );

			this.painterManager = manager;
			this.stageInfoMap = newStageInfoMap;
			painterMap = new Hashtable();
		}

		private StageInfo GetStageInfo( string name )
		{
			// Returns null for unknown names; the painter, label and strategy methods expect a
			// name that Applies has already accepted.
			return stageInfoMap[ name ];
		}

		public bool Applies( string name, bool builtIn )
		{
			return GetStageInfo( name ) != null;
		}

		public object CreateDraggingObject( string name, bool builtIn )
		{
			return new StageSpec( name );
		}

		public IPainter CreateNodePainter( string name, bool builtIn )
		{
			return this.RetrievePainter( name );
		}

		private IPainter RetrievePainter( string name )
		{
			log.DebugFormat( "RetrievePainter with name {0}", name ); 
			IPainter painter;
			// On a cache miss, the definition is added to the manager, the returned id is used to
			// fetch the painter, and the painter is stored. Later calls for the same name skip the
			// manager.
			if ( !painterMap.Contains( name ) )
			{
				log.Trace( "Miss cache" ); 
				StageInfo stageInfo = GetStageInfo( name );
				string id = painterManager.Add( stageInfo.ConsoleItem.PainterDefinition );

				painter = painterManager.Get( id );
				painterMap[ name ] = painter;
			}
			else
			{
				log.Trace( "Hit cache" ); 
				painter = painterMap[ name ] as IPainter;
			}

			return painter;
		}

		public string CreateNodeLabel( string name, bool builtIn )
		{
			return this.RetrievePainter( name ).Label;
		}

		public INodeStrategy CreateStrategy( string name, bool builtIn )
		{
			// The error flag is read first because it decides both the strategy type and the
			// painter built below.
			bool hasError = this.GetStageInfo( name ).ConsoleItem.HasErrors;
			IPainter painter = this.CreateNodePainter( name, builtIn );
			INodeStrategy strategy;
			if ( !hasError )
			{
				strategy = new StageNodeStrategy( this.CreateDraggingObject( name, builtIn ) )
				{
					NodeType = StageNodeStrategy.ToolboxNodeType.Draggable,
					Name = name,
					Painter = painter
				};
			}
			else
			{
				// The error painter wraps the cached painter instead of replacing it, and setting
				// Error marks its status.
				StatusPainter statusPainter = new StatusPainter( painter, Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Properties.Resources.ErrorDeployStage );
				statusPainter.Error = true;
				strategy = new StageNodeErrorStrategy( this.CreateDraggingObject( name, builtIn ) )
				{
					NodeType = StageNodeErrorStrategy.ToolboxNodeType.Draggable,
					Name = name,
					Painter = statusPainter
				};
			}

			return strategy;
		}
	}
}
