/*
 * An event object that carries a form to show and the tool tied to it; both start as null and are
 * set through their properties after construction.
 */
using Elvizo.IXNEDEX.ApplicationShell.Tools;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.ApplicationShell.Events
{
	/// <summary>
	/// Summary description for WindowShowEvent.
	/// </summary>
	public class WindowShowEvent : AbstractEvent
	{
		private Form windowForm;
		private ITool tool;

		public ITool Tool
		{
			get {return tool;}
			set {tool = value;}
		}

		public Form WindowForm
		{
			get {return windowForm;}
			set {windowForm = value;}
		}

		public WindowShowEvent()
		{

		}
	}
}
