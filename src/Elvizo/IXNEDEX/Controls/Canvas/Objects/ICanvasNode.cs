namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
    /// <summary>
    /// A node on the ICanvas, usually allowing input ports and output ports.
    /// </summary>
    public interface ICanvasNode : ICanvasObject
	{
        /// <summary>
        /// This returns am array of ICanvasPorts for the input ports on this node.
        /// </summary>
        ICanvasPort[] InputCanvasPorts { get; }

        /// <summary>
        /// This returns an array of ICanvasPorts for the outptu ports on this node.
        /// </summary>
        ICanvasPort[] OutputCanvasPorts { get; }

		/// <summary>
		/// Removes an input port from the node, usually called from a FluidDropIndicator.
		/// </summary>
		/// <param name="port">The port to remove.</param>
        void RemoveInputPort(ICanvasPort port);

		/// <summary>
		/// Removes an output port from the node, usually called from a FluidDropIndicator.
		/// </summary>
		/// <param name="port"></param>
        void RemoveOutputPort(ICanvasPort port);

		/// <summary>
		/// Removes the unconnected ports if the ICanvasPort allows
		/// collapsing.
		/// </summary>
		void RemoveUnconnectedPorts();
	}
}
