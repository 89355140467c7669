/*
 * Turns the nodes of a dataflow into toolbox tree nodes and keeps the node-text-to-type-name map
 * for later lookups. The public PopulateNodes overloads gather the dataflow's nodes. The private
 * overload clears DocumentTreeHelper.MapNodeTypeNames, builds nodes through CreateNodes and
 * CreateNode, and then points _mapNodeTypeNames at that shared dictionary. Stages with a child
 * dataflow get their child nodes added recursively, and report nodes are appended afterwards,
 * still writing into the same dictionary. GetNodeTypeName and RenameNodeTypeKey read and edit that
 * map, so their changes show through DocumentTreeHelper.MapNodeTypeNames and are wiped by the next
 * population.
 */
using System;
using System.Collections.Generic;
using CommonUtils;
using System.Linq;
using Infragistics.Win.UltraWinTree;
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Spring.Objects.Factory.Attributes;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using log4net;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.Dataflows.Reports;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Dataflows.BuiltIns;
using Elvizo.IXNEDEX.Dataflows.Conversion;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox
{
    #region tree management

    public class DocumentTreeManager
    {
        private static readonly ILog s_log = LogManager.GetLogger(typeof(DocumentTreeManager));

        public StageNodeGenerator NodeGenerator { get; set; }

        public DataflowConverter Converter { get; set; }

        public DocumentTreeManager(StageNodeGenerator generator, DataflowConverter converter)
        {
            this.NodeGenerator = generator;
            this.Converter = converter;
        }

        /// <summary>
        /// Maps each old stage to its replacement stage and is filled by AddStagesIntoCache; a
        /// repeated key overwrites the earlier entry.
        /// </summary>
        Dictionary<Stage, Stage> _stageMapper = new Dictionary<Stage, Stage>();

        /// <summary>
        /// Replaced by the shared helper dictionary on each population; until the first one it is
        /// an empty private instance.
        /// </summary>
        Dictionary<string, string> _mapNodeTypeNames = new Dictionary<string, string>();
        /// <summary>
        /// Falls back to the name itself when it has no entry, e.g. an unmapped "Filter" returns
        /// "Filter".
        /// </summary>
        public string GetNodeTypeName(string name)
        {
            if(!_mapNodeTypeNames.ContainsKey(name))
            {
                return name;
            }
            return _mapNodeTypeNames[name];
        }

        /// <summary>
        /// Moves the type name from oldName to newName and overwrites any existing newName entry.
        /// It returns false and changes nothing when oldName is absent. If the same name is passed
        /// twice, the entry is stored and then removed, so it is dropped while true is returned.
        /// </summary>
        public bool RenameNodeTypeKey(string oldName, string newName)
        {
            if (_mapNodeTypeNames.ContainsKey(oldName))
            {
                _mapNodeTypeNames[newName] = _mapNodeTypeNames[oldName];
                _mapNodeTypeNames.Remove(oldName);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds stage and interface nodes only; report nodes are not added on this path. Null
        /// entries are filtered out.
        /// </summary>
        public G1Node[] PopulateNodes(IEditContextControl editContextControl)
        {
            var dataflowNodes = editContextControl.DataflowNodes;
            var nodes = PopulateNodes(dataflowNodes).Where(n => n != null).ToArray();

            return nodes;
        }


        /// <summary>
        /// Uses the parent flow when there is one, otherwise the controller's own dataflow. The
        /// controller itself must not be null, because the fallback reads controller.Dataflow
        /// directly. A missing structure yields no stage nodes.
        /// </summary>
        public G1Node[] PopulateNodes(DataflowController controller)
        {
            Elvizo.IXNEDEX.Dataflows.Dataflow dataflow = (controller?.Parentflow) ?? controller.Dataflow;//parentflow may be used here
            IDataflowNode[] dataflowNodes = dataflow?.Structure?.Nodes ?? new IDataflowNode[0];

            var nodes = PopulateNodes(dataflowNodes);
            // PopulateReportNodes iterates the array directly, so a missing report list is passed as empty.
            PopulateReportNodes(nodes, dataflow?.Reports?.Nodes ?? new Report[0]);
            return nodes.Where(n => n != null).ToArray();
        }

        private List<G1Node> PopulateNodes(IDataflowNode[] dataflowNodes)
        {
            // Cleared first so that names from a previously populated dataflow do not linger;
            // BuildNode and BuildBuiltInNode refill it during CreateNodes.
            DocumentTreeHelper.MapNodeTypeNames.Clear();
            var nodes = CreateNodes(dataflowNodes);
            // Takes a reference, not a copy, so later writes such as report nodes, and later Clear
            // calls, show up here.
            _mapNodeTypeNames = DocumentTreeHelper.MapNodeTypeNames;
            return nodes;
        }

        private void PopulateReportNodes(List<G1Node> nodes, Report[] reportNodes)
        {
            foreach (var reportNode in reportNodes)
            {
                var node = CreateNode(reportNode);
                nodes.Add(node);
            }
        }

        public G1Node CreateNode(Report report)
        {
            return DocumentTreeHelper.BuildReportNode(report);
        }

        #region create nodes from dataflows
        /// <summary>
        /// Nodes that are neither a Stage nor a DataflowInterface are skipped; the result keeps the
        /// input order.
        /// </summary>
        private List<G1Node> CreateNodes(IDataflowNode[] dataflowNodes)
        {
            var result = new List<G1Node>();
            foreach (var node in dataflowNodes)
            {
                var stage = node as Stage;
                if (stage != null)
                {
                    var stageNode = CreateNode(stage);
                    result.Add(stageNode);
                }
                else
                {
                    var dataflowInterface = node as DataflowInterface;
                    if (dataflowInterface != null)
                    {
                        var interfaceNode = CreateBuiltInNode(dataflowInterface);
                        result.Add(interfaceNode);
                    }
                }
            }

            return result;
        }

        public void AddStagesIntoCache(Stage oldStage, Stage newStage)
        {
            _stageMapper[oldStage] = newStage;
        }

        /// <summary>
        /// Recurses through CreateSubNodes, so a stage with a child dataflow gets its child stages
        /// as sub-nodes, and their children in turn.
        /// </summary>
        public G1Node CreateNode(Stage stage)
        {
            G1Node root = null;
            root = DocumentTreeHelper.BuildNode(stage);

            if (stage.ChildDataflow != null)
            {
                this.CreateSubNodes(root, stage);
            }
            return root;
        }

        public G1Node CreateBuiltInNode(DataflowInterface dataflowInterface)
        {
            return DocumentTreeHelper.BuildBuiltInNode(dataflowInterface);
        }


        /// <summary>
        /// Prefers ChildDataflow and falls back to DataflowInfo.Dataflow; when neither exists, the
        /// root keeps no children.
        /// </summary>
        private void CreateSubNodes(G1Node root, Stage stage)
        {
            Elvizo.IXNEDEX.Dataflows.Dataflow subDataflow = stage.ChildDataflow ?? stage.DataflowInfo.Dataflow;
            if (subDataflow == null)
            {
                return;
            }
            CreateSubNodes(root, subDataflow);
        }

        /// <summary>
        /// Structure must be non-null here. Nested nodes also record their names in the shared
        /// type-name map.
        /// </summary>
        private void CreateSubNodes(G1Node root, Elvizo.IXNEDEX.Dataflows.Dataflow dataflow)
        {
            var dataflowNodes = dataflow.Structure.Nodes;
            var nodes = CreateNodes(dataflowNodes).Where(n => n != null).ToArray();
            root.Nodes.AddRange(nodes);
        }
        #endregion create nodes from dataflows
    }
    #endregion tree management
}
