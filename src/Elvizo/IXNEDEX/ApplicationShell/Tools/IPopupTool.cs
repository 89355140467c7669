namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
	/// <summary>
	/// Describes the tool that supports a popup tool.
	/// </summary>
    public interface IPopupTool : ITool
	{
		/// <summary>
		/// The child tools shown inside the popup.
		/// </summary>
		ToolCollection Tools
		{ get; set; }
	}
}
