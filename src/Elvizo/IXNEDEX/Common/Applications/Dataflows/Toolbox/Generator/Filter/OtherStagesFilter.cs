/*
 * Adds every stage whose descriptor type name appears in no view archive, placing each one flat
 * under the given node.
 */
using log4net;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Infragistics.Win.UltraWinTree;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator.Filter
{
	public class OtherStagesFilter : AbstractStageFilter
	{
		public OtherStagesFilter( StageInfoMap map, StageNodeGenerator stageNodeGenerator )
		{
			this.Intitialize( map, stageNodeGenerator );
		}

		public override void FilterNodeChildren( G1Node node )
		{
			// Every stage in the map is checked, and each check scans all view archives set by
			// Intitialize.
			foreach ( StageInfo stageInfo in stageInfoMap.Values )
			{
				if ( !IsViewArchiveStage( stageInfo.Descriptor.typeName ) )
					this.AddStageNode( stageInfo, node );
			}
		}
	}
}
