using System.Collections.Generic;
using System.Linq;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.EmbeddedFlow
{
    /// <summary>
    /// Finds the stages at the boundary of a group of canvas objects (an embedded flow's stages):
    /// the nodes whose input or output ports are the group's inputs and outputs, in the order the
    /// embedded stage's ports follow.
    /// </summary>
    public class EmbeddedFlowBuilder
    {
        /// <summary>The nodes from top to bottom (then left to right), followed by the other objects.</summary>
        public List<ICanvasObject> OrderCanvasObjects(IEnumerable<ICanvasObject> canvasObjects)
        {
            List<ICanvasObject> nodes = canvasObjects.OfType<ICanvasNode>().Cast<ICanvasObject>()
                .OrderBy(node => node.Location.Y).ThenBy(node => node.Location.X).ToList();
            nodes.AddRange(canvasObjects.Where(canvasObject => !(canvasObject is ICanvasNode)));
            return nodes;
        }

        /// <summary>
        /// Adds to the inputs each node with an input port that is not linked from a node of the
        /// group, and to the outputs each node with such an output port (report and optional output
        /// ports left out), in the order of the objects.
        /// </summary>
        public void GetInputOutput(List<ICanvasObject> canvasObjects, List<ICanvasNode> inputs, List<ICanvasNode> outputs)
        {
            List<ICanvasNode> nodes = canvasObjects.OfType<ICanvasNode>().ToList();
            foreach (ICanvasNode node in nodes)
            {
                if (node.InputCanvasPorts.Any(port => IsBoundary(port, nodes, true)))
                {
                    inputs.Add(node);
                }
                if (node.OutputCanvasPorts.Any(port => !IsReportOrOptional(port) && IsBoundary(port, nodes, false)))
                {
                    outputs.Add(node);
                }
            }
        }

        /// <summary>Whether the port is unlinked or linked to a node outside the group.</summary>
        private static bool IsBoundary(ICanvasPort port, List<ICanvasNode> nodes, bool input)
        {
            ICanvasLink[] links = port.CanvasLinks ?? new ICanvasLink[0];
            return links.Length == 0 || links.Any(link =>
            {
                ICanvasPort other = input ? link.FromCanvasPort : link.ToCanvasPort;
                return other == null || !nodes.Contains(other.CanvasNode);
            });
        }

        private static bool IsReportOrOptional(ICanvasPort port)
        {
            CanvasPort canvasPort = port as CanvasPort;
            return canvasPort != null && (canvasPort.Report || canvasPort.Optional);
        }
    }
}
