/*
 * Builds toolbox tree nodes for activities. A folder becomes a folder node with the folder's label
 * as its text, and a descriptor name becomes an activity node made by the activity node generator.
 */
using Elvizo.IXNEDEX.Common.Applications.Trees.Generators.Filter;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Elvizo.IXNEDEX.ProcessFlows.Activities;
using Elvizo.IXNEDEX.SAL.DataTypes;
using System;
using System.Collections;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator.Filter
{
	public class AllActivitiesFactory : AllInfoFactory
	{
		readonly ActivityInfoMap activityInfoMap;
		readonly ActivityNodeGenerator nodeGenerator;

		public AllActivitiesFactory(ActivityInfoMap infoMap, ActivityNodeGenerator activityNodeGenerator)
		{
			if (infoMap == null)
				throw new ArgumentNullException("infoMap");

			if (activityNodeGenerator == null)
				throw new ArgumentNullException("activityNodeGenerator");

			//Set the objects
			activityInfoMap = infoMap;
			nodeGenerator = activityNodeGenerator;
		}

		public override G1Node CreateFolderNode(Folder folder)
		{
			return new G1Node(new FolderNodeStrategy(folder.ID)) { Text = folder.label };
		}

		/// <summary>
		/// Returns null for an unknown name or for an activity with an empty descriptor. Otherwise
		/// it records the activity in addedServices under its name, replacing any earlier entry,
		/// and builds its node.
		/// </summary>
		public override G1Node CreateInfoNode(string descriptorName, Hashtable addedServices)
		{
			G1Node result = null;
			ActivityInfo activityInfo = activityInfoMap.Get(descriptorName);
			if (activityInfo != null && !activityInfo.IsEmptyActivityDescriptor)
			{
				addedServices[activityInfo.Name] = activityInfo;
				result = nodeGenerator.CreateNode(activityInfo.Name);
			}

			return result;
		}
	}
}
