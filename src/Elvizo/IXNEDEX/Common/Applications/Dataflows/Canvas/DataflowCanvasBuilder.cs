using System.Drawing;
using System.Linq;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing;
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Controls.Canvas.Objects.Descriptors;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.Dataflows.BuiltIns;
using Elvizo.IXNEDEX.Dataflows.Reports;
using Elvizo.IXNEDEX.Dataflows.Stages;
using Elvizo.IXNEDEX.Managers.Painters;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Canvas
{
    /// <summary>
    /// Draws the nodes and channels of a dataflow on its controller's canvas and associates each
    /// canvas object (nodes, their ports, links) with its model object.
    /// </summary>
    public static class DataflowCanvasBuilder
    {
        /// <summary>
        /// Draws the node at the location with one canvas port per port of the node, in order; the
        /// node's location is set too. The node is not added to the flow.
        /// </summary>
        public static CanvasNode AddNode(DataflowController controller, IDataflowNode node, PointF location)
        {
            AbstractDataflowNode dataflowNode = node as AbstractDataflowNode;
            CanvasNodeDescriptor descriptor = node is Report ? new CanvasReportDescriptor() : new CanvasNodeDescriptor();
            descriptor.Name = dataflowNode != null && dataflowNode.Name != null ? dataflowNode.Name : node.ID;
            descriptor.InputPortSpecifications = node.InputPorts.Select(ToPortDescriptor).ToArray();
            descriptor.OutputPortSpecifications = node.OutputPorts.Select(ToPortDescriptor).ToArray();

            CanvasNode canvasNode = (CanvasNode)controller.Canvas.CreateNode(descriptor);
            canvasNode.Painter = GetPainter(node);
            if (canvasNode.Painter != null)
            {
                canvasNode.SetImage();
            }
            canvasNode.Location = location;
            if (dataflowNode != null)
            {
                dataflowNode.Location = location;
            }
            controller.Canvas.Add(canvasNode);

            IModelViewAssociation association = controller.ModelViewAssociation;
            association.AddAssociation(canvasNode, node);
            ICanvasPort[] inputs = canvasNode.InputCanvasPorts;
            for (int i = 0; i < inputs.Length && i < node.InputPorts.Length; i++)
            {
                association.AddAssociation(inputs[i], node.InputPorts[i]);
            }
            ICanvasPort[] outputs = canvasNode.OutputCanvasPorts;
            for (int i = 0; i < outputs.Length && i < node.OutputPorts.Length; i++)
            {
                association.AddAssociation(outputs[i], node.OutputPorts[i]);
            }
            return canvasNode;
        }

        /// <summary>
        /// Draws the channel as a link between the canvas ports of its two ports; null when either
        /// port is not drawn on the canvas. The channel is not added to the flow.
        /// </summary>
        public static ICanvasLink AddChannel(DataflowController controller, Channel channel)
        {
            IModelViewAssociation association = controller.ModelViewAssociation;
            ICanvasPort from = association.GetAssociatedCanvasObject(channel.FromPort) as ICanvasPort;
            ICanvasPort to = association.GetAssociatedCanvasObject(channel.ToPort) as ICanvasPort;
            if (from == null || to == null)
            {
                return null;
            }
            ICanvasLink link = controller.Canvas.CreateLink(from, to);
            if (link != null)
            {
                association.AddAssociation(link, channel);
            }
            return link;
        }

        private static CanvasPortDescriptor ToPortDescriptor(IDataflowPort port)
        {
            Port dataflowPort = port as Port;
            return new CanvasPortDescriptor
            {
                Label = dataflowPort != null && dataflowPort.Name != null ? dataflowPort.Name : port.ID,
                Optional = port.IsOptional,
                Report = port.IsReport
            };
        }

        private static IPainter GetPainter(IDataflowNode node)
        {
            if (node is Stage)
            {
                return ((Stage)node).StagePainter;
            }
            if (node is Report)
            {
                return ((Report)node).ReportPainter;
            }
            if (node is DataflowInterface)
            {
                return ((DataflowInterface)node).StagePainter;
            }
            return null;
        }
    }
}
