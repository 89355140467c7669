/*
 * Builds toolbox tree nodes for stages that belong to a dataflow. A folder becomes a folder node
 * with the folder's label as its text, and a descriptor name becomes a stage node made by the
 * stage node generator.
 */
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator;
using Elvizo.IXNEDEX.Common.Applications.Trees.Generators.Filter;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.SAL.DataTypes;
using System;
using System.Collections;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator.Filter
{
	public class UserServicesFactory : AllInfoFactory
	{
		StageInfoMap stageInfoMap;
		StageNodeGenerator generator;

		public UserServicesFactory( StageInfoMap newStageInfoMap, StageNodeGenerator stageNodeGenerator )
		{
			if ( newStageInfoMap == null )
				throw new System.ArgumentNullException( "newStageInfoMap" );

			if ( stageNodeGenerator == null )
				throw new ArgumentNullException( "stageNodeGenerator" );

			this.stageInfoMap = newStageInfoMap;
			this.generator = stageNodeGenerator;
		}

		public override G1Node CreateFolderNode( Folder folder )
		{
			return new G1Node( new FolderNodeStrategy( folder.ID ) )
			{
				Text = folder.label
			};
		}

		/// <summary>
		/// Returns null when the name is not in the map or the stage's descriptor has a null
		/// dataflow. Otherwise it records the stage in addedServices under its name, replacing any
		/// earlier entry, and builds its node.
		/// </summary>
		public override G1Node CreateInfoNode( string descriptorName, Hashtable addedServices )
		{
			G1Node node = null;
			StageInfo stageInfo = stageInfoMap[ descriptorName ];
			if ( stageInfo != null && stageInfo.Descriptor.dataflow != null )
			{
				addedServices[ stageInfo.Name ] = stageInfo;
				node = generator.CreateNode( stageInfo.Name );
			}

			return node;
		}
	}
}
