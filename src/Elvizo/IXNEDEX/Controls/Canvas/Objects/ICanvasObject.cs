using System.Drawing;

namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
    /// <summary>
    /// A default generic ICanvas type object.
    /// </summary>
    public interface ICanvasObject
	{
        /// <summary>
        /// The size of this ICanvasObject.
        /// </summary>
        SizeF Size { get; }

        /// <summary>
        /// The ID of the ICanvasObject.
        /// </summary>
		string ID { get; }

        /// <summary>
        /// The diagram coordinates of this object.
        /// </summary>
		PointF Location { get; set; }
	}
}
