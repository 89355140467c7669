namespace Elvizo.IXNEDEX.ApplicationShell.Docking
{
	/// <summary>
	/// Summary description for DefaultDockCloseStrategy.
	/// </summary>
	public class DefaultDockCloseStrategy : Elvizo.IXNEDEX.Controls.IDockCloseStrategy
	{
		#region IDockCloseStrategy Members
		/// <summary>
		/// Always allows the pane to close; this is the strategy every DockPane gets unless another
		/// is assigned.
		/// </summary>
		public bool CanClose()
		{
			return true;
		}
		#endregion
		
	}
}
