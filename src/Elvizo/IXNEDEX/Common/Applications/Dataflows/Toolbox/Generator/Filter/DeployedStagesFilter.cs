/*
 * Fills a toolbox node with one module folder per view archive, skipping archives named exactly
 * "stages" or "fileio". Each stage type name in an archive is resolved through the stage map to
 * every matching stage, and each stage is placed by the shared AddStageNode rules. A folder that
 * ends up empty is removed again.
 */
using System.Collections.Generic;
using log4net;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Infragistics.Win.UltraWinTree;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator.Filter
{
	public class DeployedStagesFilter : AbstractStageFilter
	{
		public DeployedStagesFilter( StageInfoMap map, StageNodeGenerator stageNodeGenerator )
		{
			this.Intitialize( map, stageNodeGenerator  );
		}

		public override void FilterNodeChildren( G1Node node )
		{
			// With no archives, the node is left untouched.
			if ( viewArchives == null || viewArchives.Count == 0 )
				return;

			foreach ( ViewArchive viewArchive in viewArchives )
			{
				if ( viewArchive.name.Equals( "stages" ) )
					continue;
				
				if ( viewArchive.name.Equals( "fileio" ) )
					continue;

				string archiveName = GetModuleName( viewArchive.name );
				// The folder is created and attached before its stages are known, which is why an
				// empty one has to be taken out afterwards.
				UltraTreeNode moduleNode = GetModuleNode( node, archiveName );
				foreach ( string stageName in viewArchive.stages )
				{
					List<StageInfo> stageInfoList = stageInfoMap.GetByTypeName( stageName );
					if ( stageInfoList != null && stageInfoList.Count > 0 )
					{
						// A stage may land in a painter folder instead of moduleNode, so the
						// module folder can stay empty even when stages were found.
						foreach ( StageInfo stageInfo in stageInfoList )
							this.AddStageNode( stageInfo, archiveName, node, moduleNode );
					}
				}

				// when empty remove node
				if ( moduleNode.Nodes.Count == 0 )
					node.Nodes.Remove( moduleNode );
			}
		}
	}
}
