using System.Windows.Forms;

namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
	/// <summary>
	/// This interface is used to describe tools that implement 
	/// a ButtonTool.
	/// </summary>
    public interface IButtonTool : ITool
	{
		/// <summary>
		/// Keyboard shortcut that triggers the button.
		/// </summary>
		Shortcut Shortcut
		{ get; set; }
	}
}
