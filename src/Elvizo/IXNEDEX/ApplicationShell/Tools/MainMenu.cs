namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
	/// <summary>
	/// The tools of the main window's menu bar.
	/// </summary>
	public class MainMenu : IMainMenu
	{
		public MainMenu(ITool[] tools)
		{
			Tools = tools;
		}

		public ITool[] Tools { get; private set; }
	}
}
