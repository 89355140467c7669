/*
 * Limits the view's keyboard handling so only Escape, Delete and F2 reach the standard
 * tool-manager key processing; every other key press is ignored.
 */
using System.Windows.Forms;
using Northwoods.Go;

namespace Elvizo.IXNEDEX.Controls.Canvas.Tools
{
	//Tools
	public class DiagramToolManager : GoToolManager
	{
		public DiagramToolManager(DiagramView view): base(view)
		{
		}

		public override void DoKeyDown()
		{
			Keys key = this.View.LastInput.Key;
			switch (key) {
			case System.Windows.Forms.Keys.Escape:
				base.DoKeyDown();
				break;
			case System.Windows.Forms.Keys.Delete:
				base.DoKeyDown();
				break;
			case System.Windows.Forms.Keys.F2:
				base.DoKeyDown();
				break;
			}
		}
	}
}
