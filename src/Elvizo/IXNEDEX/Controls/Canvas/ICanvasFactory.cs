using System;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Controls.Canvas.Objects.Descriptors;

namespace Elvizo.IXNEDEX.Controls.Canvas
{
    /// <summary>
    /// Builds canvas objects. CreateNode takes any CanvasNodeDescriptor, including the dummy one.
    /// CreateSubGraphNode takes only subgraph descriptors, such as
    /// CanvasSubGraphDescriptor.CreateDescriptor returns.
    /// </summary>
    public interface ICanvasFactory
	{
        /// <summary>
        /// Creates a canvasNode without a ICanvasNodeDescriptor.
        /// This information should be retrieved and perhaps used
        /// to layout the node's labels.
        /// </summary>
        /// <param name="descriptor"></param>
        /// <returns></returns>
        ICanvasNode CreateNode(CanvasNodeDescriptor descriptor);

        /// <summary>
        /// Creates a subgraph on the canvas.
        /// </summary>
        /// <param name="descriptor"></param>
        /// <returns></returns>
        ICanvasNode CreateSubGraphNode(CanvasSubGraphDescriptor descriptor);

        /// <summary>
        /// Creates a canvasLink from the fromPort to the toPort.
        /// If either of the ports are null, an ArgumentNullException is thrown.
        /// </summary>
        /// <param name="fromPort"></param>
        /// <param name="toPort"></param>
        /// <returns></returns>
        ICanvasLink CreateLink(ICanvasPort fromPort, ICanvasPort toPort);
	}
}
