/*
 * Builds the toolbox tree nodes for a dataflow's stages, input/output interfaces and reports, and
 * looks up canvas objects by their text or ID. Each Build method wraps a spec object in a
 * StageNodeStrategy, gives it the item's painter and sets the node text. It also records a
 * node-text-to-type-name entry in the static MapNodeTypeNames. That dictionary is shared by every
 * caller: DocumentTreeManager clears it before building and later edits it through its own
 * reference to it. GetNodeName repeats BuildNode's text computation without creating a node or
 * touching the map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics.Win.UltraWinTree;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Controls.Canvas;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.Dataflows.BuiltIns;
using Elvizo.IXNEDEX.Dataflows.Conversion;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.NodeSpecs;
using Elvizo.IXNEDEX.Managers.Painters;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Dataflows.Reports;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Properties;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox
{
    public class DocumentTreeHelper
    {
        public const char c_leftMark = '[';
        public const char c_rightMark = ']';
        private const string c_internalNameProcessList = "child_record_iterator";
        private const string c_internalNameEmbeddedFlow = "embeddedflow";

        /// <summary>
        /// Maps a stage's console item name to the node tag. Any other value, null included, falls
        /// to default and yields NodeType.Stage.
        /// </summary>
        private static NodeType GetNodeTypeByName(string name)
        {
            switch (name)
            {
                case c_internalNameEmbeddedFlow:
                    return NodeType.EmbeddedFlow;
                case c_internalNameProcessList:
                    return NodeType.ProcessList;
                default:
                    return NodeType.Stage;
            }
        }

        /// <summary>
        /// Builds a draggable node whose drag object is a StageSpec for the stage info's Name. The
        /// node text is the stage's own Name, and the Tag comes from GetNodeTypeByName. Child
        /// stages are not added here; DocumentTreeManager.CreateNode adds them.
        /// </summary>
        public static G1Node BuildNode(Stage stage)
        {
            var stageInfo = stage.StageMetadata.StageInfo;

            string name = stageInfo.Name;
            var stageSpec = new StageSpec(name);

            var painter = stage.StagePainter;
            StageNodeStrategy strategy = new StageNodeStrategy(stageSpec);
            strategy.Name = name;
            strategy.Painter = painter;
            strategy.NodeType = StageNodeStrategy.ToolboxNodeType.Draggable;

            // The label starts from the painter's Label, so Painter must be assigned just above.
            // When the descriptor type name is set and differs from the info name, a name that
            // contains it keeps the painter label plus the part of the name after the descriptor's
            // length. For example, descriptor "Sort", name "SortV2" and painter label "Sorter"
            // give "SorterV2". Otherwise the raw name is used: name "Merge" with descriptor "Join"
            // gives "Merge".
            string label = strategy.Painter.Label;
            String descriptorName = stageInfo.Descriptor.typeName;
            if (!(string.IsNullOrEmpty(descriptorName)) && !descriptorName.Equals(name))
            {
                if (name.Contains(descriptorName))
                {
                    label += name.Substring(descriptorName.Length);
                }
                else
                {
                    label = name;
                }
            }

            // Embedded flows are typed by their console item name instead of the derived label.
            var typeName = stage.IsEmbeddedFlow ? stage.ConsoleItemName : label;

            var nodeName = BuildDisplayName(stage.Name, typeName).ToString();

            G1Node node = new G1Node(strategy) { Text = nodeName };

            node.Tag = GetNodeTypeByName(stage.ConsoleItemName);

            // Keyed by node text, so two nodes with the same text keep only the type name of the
            // last one built.
            MapNodeTypeNames[nodeName] = typeName;
            return node;
        }


        /// <summary>
        /// Input instances get the input label and an input BuiltInSpec; every other interface is
        /// treated as output.
        /// </summary>
        public static G1Node BuildBuiltInNode(DataflowInterface dataflowInterface)
        {
            var isInput = dataflowInterface is Input;
            var builtInSpec = new BuiltInSpec(isInput);
            var typeName = isInput ? Resources.InputLabel : Resources.OutputLabel;
            G1Node node = new G1Node(new StageNodeStrategy(builtInSpec)
            {
                NodeType = StageNodeStrategy.ToolboxNodeType.Draggable,
                Name = typeName,
                Painter = dataflowInterface.StagePainter,
            });

            node.Text = dataflowInterface.Name;
            MapNodeTypeNames[dataflowInterface.Name] = typeName;
            return node;
        }

        /// <summary>
        /// The descriptor name serves as both the strategy name and the recorded type name, while
        /// the node text is the report's own Name.
        /// </summary>
        public static G1Node BuildReportNode(Report report)
        {
            var descriptorName = report.DescriptorName;
            G1Node node = new G1Node(new StageNodeStrategy(new ReportSpec(descriptorName))
            {
                NodeType = StageNodeStrategy.ToolboxNodeType.Draggable,
                Name = descriptorName,
                Painter = report.ReportPainter
            });

            node.Text = report.Name;
            MapNodeTypeNames[report.Name] = descriptorName;
            return node;
        }

        /// <summary>
        /// Returns the same text BuildNode assigns to its node, without building a node, tagging it
        /// or adding to MapNodeTypeNames.
        /// </summary>
        public static string GetNodeName(Stage stage)
        {
            var stageInfo = stage.StageMetadata.StageInfo;
            var name = stageInfo.Name;
            StageSpec spec = new StageSpec(name);
            IPainter painter = stage.StagePainter;
            var strategy = new StageNodeStrategy(spec) { Name = name, Painter = painter, NodeType = StageNodeStrategy.ToolboxNodeType.Draggable };

            var label = strategy.Painter.Label;
            var descriptorName = stageInfo.Descriptor.typeName;
            if (!string.IsNullOrEmpty(descriptorName) && !descriptorName.Equals(name))
            {
                if (name.Contains(descriptorName))
                {
                    label += name.Substring(descriptorName.Length);
                }
                else
                {
                    label = name;
                }
            }

            var typeName = stage.IsEmbeddedFlow ? stage.ConsoleItemName : label;

            return BuildDisplayName(stage.Name, typeName).ToString();
        }

        /// <summary>
        /// The result holds name alone, so the display text is the item's Name, e.g. "Load1" gives
        /// "Load1".
        /// </summary>
        public static StringBuilder BuildDisplayName(string name, string typeName)
        {
            StringBuilder nodeName = new StringBuilder(name);

            return nodeName;
        }

        /// <summary>
        /// Static and shared by all callers, mapping node text to type name. DocumentTreeManager
        /// clears it before each population and then keeps a reference to this same instance.
        /// </summary>
        public static Dictionary<string, string> MapNodeTypeNames { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Searches in three steps and returns the first match: top-level CanvasNodes by Text, then
        /// top-level CanvasSubGraphs by Text, then the CanvasNodes in each subgraph's Destinations.
        /// Nodes nested deeper than one subgraph are not reached. The comparison is ordinal and
        /// case-sensitive, and null is returned when nothing matches.
        /// </summary>
        public static ICanvasObject FindCanvasObject(string name, ICanvasObject[] objects)
        {
            var canvasObject = objects.OfType<CanvasNode>().FirstOrDefault(c => c.Text == name) as ICanvasObject;
            IEnumerable<CanvasSubGraph> enumerable = null;
            if (canvasObject == null)
            {
                enumerable = objects.OfType<CanvasSubGraph>();
                canvasObject = enumerable.FirstOrDefault(c => c.Text == name) as ICanvasObject;
            }
            // This point is reached only after the second step ran, so enumerable has been
            // assigned here.
            if(canvasObject == null)
            {
                var result = enumerable.SelectMany(c => c.Destinations.OfType<CanvasNode>());
                if(result != null)
                {
                    canvasObject = result.FirstOrDefault(c => c.Text == name) as ICanvasObject;
                }
            }

            return canvasObject;
        }

        /// <summary>
        /// Uses the same three-step search as FindCanvasObject, but matches on ID instead of Text.
        /// </summary>
        public static ICanvasObject FindCanvasObjectByGuid(string guid, ICanvasObject[] objects)
        {
            var canvasObject = objects.OfType<CanvasNode>().FirstOrDefault(c => c.ID == guid) as ICanvasObject;
            IEnumerable<CanvasSubGraph> enumerable = null;
            if (canvasObject == null)
            {
                enumerable = objects.OfType<CanvasSubGraph>();
                canvasObject = enumerable.FirstOrDefault(c => c.ID == guid) as ICanvasObject;
            }
            if (canvasObject == null)
            {
                var result = enumerable.SelectMany(c => c.Destinations.OfType<CanvasNode>());
                if (result != null)
                {
                    canvasObject = result.FirstOrDefault(c => c.ID == guid) as ICanvasObject;
                }
            }

            return canvasObject;
        }

        /// <summary>
        /// Replaces every '/' with a newline character, e.g. "a/b" becomes "a" and "b" split by a
        /// line break. A null name is returned unchanged.
        /// </summary>
        public static string EncodeNodeName(string name)
        {
            if(name == null)
            {
                return name;
            }

            return name.Replace(c_pathSeparator, c_pathCode);
        }

        const char c_pathSeparator = '/';
        const char c_pathCode = '\n';
    }
}
