namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
    /// <summary>
    /// A link on the ICanvas.   Links are edges between ICanvasNodes.
    /// Usually there is a port on each node used to start and end a 
    /// link.
    /// </summary>
    public interface ICanvasLink : ICanvasObject
	{
        /// <summary>
        /// This is on the the starting point of the link.
        /// </summary>
		ICanvasPort FromCanvasPort { get; set; }

        /// <summary>
        /// This is the ending point of the link.
        /// </summary>
		ICanvasPort ToCanvasPort { get; set; }
	}
}
