using System;

namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
    /// <summary>
    /// A connection point of a ICanvasNode.   The endpoint of links are ports on the node.
    /// </summary>
    public interface ICanvasPort : ICanvasObject
	{
        /// <summary>
        /// Returns the ICanvasNode this port is on.
        /// </summary>
        ICanvasNode CanvasNode { get; }

        /// <summary>
        /// Returns the links connected to this port.
        /// </summary>
		ICanvasLink[] CanvasLinks { get; }

        /// <summary>
        /// Boolean, true if this port is on an input side,
        /// false otherwise.
        /// </summary>
        bool IsInputPort { get; }

        /// <summary>
        /// Boolean, true if this port is on an output side,
        /// false otherwise.
        /// </summary>
        bool IsOutputPort { get; }
	}
}
