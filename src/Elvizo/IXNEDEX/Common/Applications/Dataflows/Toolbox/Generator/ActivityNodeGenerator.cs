/*
 * Builds the palette node for one activity name: a draggable StageNodeStrategy over an
 * ActivitySpec of that name, painted with the gear image and the name, wrapped in a G1Node whose
 * text is the same name.
 */
using Elvizo.IXNEDEX.Common.Applications.Dataflows.NodeSpecs;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Elvizo.IXNEDEX.Managers.Painters;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Generator
{
    /// <summary>Makes the palette entry of an activity: a draggable node named after the activity.</summary>
    public class ActivityNodeGenerator
    {
        public G1Node CreateNode(string activityName)
        {
            var strategy = new StageNodeStrategy(new ActivitySpec(activityName))
            {
                Name = activityName,
                Painter = new DefaultPainter("gear.png", false, activityName),
                NodeType = StageNodeStrategy.ToolboxNodeType.Draggable
            };
            return new G1Node(strategy) { Text = activityName };
        }
    }
}
