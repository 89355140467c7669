/*
 * Builds the sorted top-level report nodes of the toolbox, one for each descriptor name in the
 * given ReportInfoMap.
 */
using System;
using CommonUtils;
using System.Linq;
using Infragistics.Win.UltraWinTree;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Dataflows.Reports;
using System.Collections;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox
{
    public class ReportTreeManager
    {
        private readonly ReportInfoMap ReportInfoMap;

        public ReportTreeManager(ReportInfoMap map)
        {
            if (map == null)
            {
                throw new ArgumentNullException("map");
            }
            this.ReportInfoMap = map;
        }

        /// <summary>
        /// Each key gets its node from a fresh ReportNodeGenerator, and the list is then ordered
        /// with ToolboxNodeComparer. An empty map yields an empty array. The typed ToArray throws
        /// InvalidCastException if any generated node is not an UltraTreeNode.
        /// </summary>
        public UltraTreeNode[] BuildTreeNodes()
        {
            var nodeList = new ArrayList();
            foreach(var descriptorName in ReportInfoMap.Keys)
            {
                var generator = new ReportNodeGenerator(ReportInfoMap);
                var node = generator.CreateNode(descriptorName);
                nodeList.Add(node);
            }
            nodeList.Sort(new CommonUtils.Assist.ToolboxNodeComparer());
            return nodeList.ToArray(typeof(UltraTreeNode)) as UltraTreeNode[];
        }
    }
}
