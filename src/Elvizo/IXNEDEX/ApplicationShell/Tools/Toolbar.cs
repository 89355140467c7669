namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
	/// <summary>
	/// The tools of the main window's Standard toolbar.
	/// </summary>
	public class Toolbar : IToolbar
	{
		public Toolbar(ITool[] tools)
		{
			Tools = tools;
		}

		public ITool[] Tools { get; private set; }
	}
}
