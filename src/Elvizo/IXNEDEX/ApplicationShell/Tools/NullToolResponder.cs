/*
 * Implements IToolResponder with handlers that do nothing; OnBeforeActivate returns false.
 */
namespace Elvizo.IXNEDEX.ApplicationShell.Tools
{
	/// <summary>
	/// Summary description for NullToolResponder.
	/// </summary>
    public class NullToolResponder : IToolResponder
	{
		/// <summary>
		/// Only this handler is virtual, so subclasses can override click alone.
		/// </summary>
		public virtual void OnClick(object sender)
		{
		}

		public void OnDoubleClick(object sender)
		{
		}

		public bool OnBeforeActivate(object sender)
		{
			return false;
		}

		public void OnAfterActivate(object sender)
		{
		}
	}
}
