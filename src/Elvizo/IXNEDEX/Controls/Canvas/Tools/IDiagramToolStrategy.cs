using System.Collections.Generic;
using System.Windows.Forms;
using Northwoods.Go;

namespace Elvizo.IXNEDEX.Controls.Canvas.Tools
{
	/// <summary>
	/// This interface is used to create strategies that add or remove
	/// diagram tools on a DiagramView.
	/// </summary>
    public interface IDiagramToolStrategy 
	{
		/// <summary>
		/// Initializes the tool strategy.  Sets the mouse down, up, and move tools.
		/// </summary>
        void Initialize(DiagramView view);        

		/// <summary>
		/// List of the mouse down tools.
		/// </summary>
		IList<IGoTool> MouseDownTools  { get; }

		/// <summary>
		/// List of the mouse move tools.
		/// </summary>
        IList<IGoTool> MouseMoveTools { get; }

		/// <summary>
		/// List of the mouse up tools.
		/// </summary>
		IList<IGoTool> MouseUpTools { get; }
	}
}
