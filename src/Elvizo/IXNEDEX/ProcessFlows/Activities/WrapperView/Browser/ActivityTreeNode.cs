using System;
using System.Collections.Generic;
using System.ComponentModel;

using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
using System.Windows.Forms;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Browser
{
	/// <summary>
	/// This class represents a node in the tree in the Browse window. This node is for
	/// an Activity item. Its children are the variables associated with that Activity.
	/// </summary>
	class ActivityTreeNode : TreeNode
	{
		#region Constants

		/// <summary>
		/// The tooltip displayed in the variable tree.
		/// </summary>
		private const string INPUT_TEXT = "Inputs";

		/// <summary>
		/// Tooltip text for variable tree.
		/// </summary>
		private const string OUTPUT_TEXT = "Outputs";

		#endregion

		#region Fields

		/// <summary>
		/// Container Activity that this node is created for.
		/// </summary>
		private Activity activity;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="nodeActivity">Container Activity that this node displays.</param>
		public ActivityTreeNode(Activity nodeActivity)
		{
			// The activity must not be null; its Metadata and Metadata.Label are used straight
			// away.
			if (nodeActivity == null)
			{
				throw new ArgumentNullException("nodeActivity");
			}

			activity = nodeActivity;
			this.Text = activity.Metadata.Label;

			// An activity without a wrapper model gets a node with no child variables.
			if (activity.Metadata.ActivityWrapperModel != null)
			{
				GenerateChildren(activity.Metadata.ActivityWrapperModel.ActivityVariables);
			}
		}

		#endregion

		#region Private Methods

		private void GenerateChildren(List<IActivityVariable> variables)
		{
			// Clearing first means that calling this again replaces the child nodes rather than
			// adding duplicates. A null list throws here.
			Nodes.Clear();

			foreach (IActivityVariable variable in variables)
			{
				Nodes.Add(new ActivityVariableTreeNode(variable));
			}
		}
		#endregion
	}
}
