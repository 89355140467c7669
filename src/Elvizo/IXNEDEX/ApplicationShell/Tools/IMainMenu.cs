namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
	/// <summary>
	/// Summary description for IMainMenu.
	/// </summary>
	public interface IMainMenu
	{
		/// <summary>
		/// The tools shown in the main menu, listed in display order.
		/// </summary>
		ITool[] Tools
		{ get;}
	}
}
