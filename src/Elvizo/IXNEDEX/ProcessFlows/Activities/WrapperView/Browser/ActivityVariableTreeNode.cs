/*
 * A WinForms tree node for one activity variable: its text is the variable's name, its tooltip is
 * the target's text, and its icon depends on whether the variable is an input variable.
 */
using System;
using System.Windows.Forms;

using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Input;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Browser
{
	// This class is the node when variables are included in the browser...

	internal class ActivityVariableTreeNode: TreeNode
	{
		private IActivityVariable	variable;

		public IActivityVariable	ActivityVariable
		{
			get { return variable; }
		}

		public ActivityVariableTreeNode(IActivityVariable activityVariable)
		{
			// A null variable is rejected here, so ActivityVariable is never null on a built node.
			if (activityVariable == null)
			{
				throw new ArgumentNullException("activityVariable");
			}
			
			variable = activityVariable;
			
			// Name and target text are read only once, at construction, so later edits to the
			// variable do not appear until the node's text is set again.
			Text = variable.Name;
			
			if (variable.Target != null)
			{
				ToolTipText = variable.Target.Text;
			}
			else
			{
				ToolTipText = "<none>";
			}
			
			// Input variables get image 1 for both the normal and the selected state, and every
			// other kind gets image 2.
			if (activityVariable is InputActivityVariable)
			{
				ImageIndex = 1;
				SelectedImageIndex = 1;
			}
			else
			{
				ImageIndex = 2;
				SelectedImageIndex = 2;
			}
		}
	}
}
