using System;
using System.ComponentModel;
using System.Windows.Forms;
using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
using Elvizo.IXNEDEX.Utilities;
using Elvizo.ESDCommonUI;
using static Elvizo.ESDCommonUI.CommonEditorDialog;
using log4net;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Browser
{
	/// <summary>
	/// Window that displays a browsable tree of upstream Activity s in proper order
	/// with their properties under them in the tree.
	/// </summary>
	public class ActivityBrowserControl : UserControl
	{
		private static readonly ILog log = LogManager.GetLogger
			(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// The event handler that gets invoked when the user
		/// double clicks an item in the tree.
		/// </summary>
		/// <remarks>
		/// The event argument that is passed to the subscribers has the EditorResult field
		/// set to OK.
		/// </remarks>
		public event CommonEditorEventHandler ActivityNodeDoubleClick;

		/// <summary>
		/// Index of the file image in the list of images
		/// </summary>
		public const int INPUT_IMAGE_INDEX = 1;

		/// <summary>
		/// Index of the folder image in the list of images
		/// </summary>
		public const int OUTPUT_IMAGE_INDEX = 2;

		/// <summary>
		/// The activity selector interface.
		/// </summary>
		private IActivityBrowser activityBrowser;

		private Activities.WrapperView.VariableControlUI.IActivityVariable selectedVariable;

		public IActivityVariable SelectedVariable
		{
			get
			{
				return selectedVariable;
			}
		}

		/// <summary>
		/// The activity selector.
		/// </summary>
		public IActivityBrowser ActivityBrowser
		{
			set
			{
				SetActivityBrowser(value);
			}
		}

		/// <summary>
		/// Sets the interface that provides the activities and containers
		/// back to this UI.
		/// </summary>
		/// <param name="value">The selector interface.</param>
		private void SetActivityBrowser(IActivityBrowser value)
		{
			// A null browser is allowed and leaves an empty tree that still has the three built-in
			// images.
			log.DebugFormat("SetActivityBrowser: {0}", value);
			activityBrowser = value;
			activityTree.Nodes.Clear();

			// The first three images fill slots 0 to 2: the default activity image, then
			// INPUT_IMAGE_INDEX 1 and OUTPUT_IMAGE_INDEX 2. Painter images are added from slot 3
			// onward, so the order here must not change.
			ImageList treeImageList = new ImageList();
			treeImageList.Images.Add(ImageManager.GetImage("element.png"));
			treeImageList.Images.Add(ImageManager.GetImage("element_into.png"));
			treeImageList.Images.Add(ImageManager.GetImage("element_next.png"));
			int nextIndex = 3;

			if (activityBrowser != null)
			{
				foreach (Activity container in activityBrowser.BrowseUpstreamActivities())
				{
					ActivityTreeNode containerNode = new ActivityTreeNode(container);
					if (container.Metadata.ActivityPainter != null && container.Metadata.ActivityPainter.Image != null)
					{
						treeImageList.Images.Add(container.Metadata.ActivityPainter.Image);
						// Each painter image gets its own slot. For example, two activities that
						// have images take slots 3 and 4.
						containerNode.ImageIndex = nextIndex;
						containerNode.SelectedImageIndex = nextIndex;
						++nextIndex;
					}
					else
					{
						// Only ImageIndex is set here, so the tree's default SelectedImageIndex of
						// 0 still gives the same image when the node is selected.
						containerNode.ImageIndex = 0;
					}

					activityTree.Nodes.Add(containerNode);
				}

				activityTree.ExpandAll();
			}

			// The image list is assigned after every image has been added.
			activityTree.ImageList = treeImageList;
		}
        public ActivityBrowserControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Handles the double click node event to read attributes
		/// </summary>
		/// <param name="sender">
		/// The event source.
		/// </param>
		/// <param name="e">
		/// The event arguments.
		/// </param>
		private void OnNodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			log.Debug("OnNodeMouseDoubleClick");
			// Only variable nodes raise the event. A double click on an activity node only expands
			// or collapses it.
			if (e.Node is ActivityVariableTreeNode)
			{
				log.DebugFormat("Double-clicked node is activity variable: {0}",
								(e.Node as ActivityVariableTreeNode).ActivityVariable);
				CommonEditorEventHandler handler = ActivityNodeDoubleClick;
				if (handler != null)
				{
					// Subscribers are expected to read SelectedVariable, because the argument only
					// carries OK. AfterSelect has already updated that value by the time of the
					// double click.
					CommonEditorEventArg arg =
						new CommonEditorEventArg(false, EditorResult.OK);
					handler(this, arg);
				}
			}
		}


		private void OnAfterSelect(object sender, TreeViewEventArgs e)
		{
			// Clearing first means that selecting an activity node, rather than a variable node,
			// leaves SelectedVariable null.
			selectedVariable = null;
			if (e.Node is ActivityVariableTreeNode)
			{
				Activities.WrapperView.VariableControlUI.IActivityVariable variable = ((e.Node as ActivityVariableTreeNode).ActivityVariable);
				selectedVariable = variable;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			if (activityTree != null)
			{
				activityTree.NodeMouseDoubleClick -= new TreeNodeMouseClickEventHandler(OnNodeMouseDoubleClick);
				activityTree.AfterSelect -= new TreeViewEventHandler(OnAfterSelect);
				if (activityTree.Nodes != null)
				{
					activityTree.Nodes.Clear();
				}
				activityTree.ImageList = null;
			}
			activityBrowser = null;
			selectedVariable = null;
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		private Label explanatoryLabel;
		private System.Windows.Forms.TreeView activityTree;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ActivityBrowserControl));
			this.explanatoryLabel = new Label();
			this.activityTree = new TreeView();
			this.tableLayoutPanel = new TableLayoutPanel();
			this.tableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// explanatoryLabel
			// 
			resources.ApplyResources(this.explanatoryLabel, "explanatoryLabel");
			this.explanatoryLabel.Name = "explanatoryLabel";
			// 
			// activityTree
			// 
			resources.ApplyResources(this.activityTree, "activityTree");
			this.activityTree.HideSelection = false;
			this.activityTree.Name = "activityTree";
			this.activityTree.ShowNodeToolTips = true;
			this.activityTree.AfterSelect += new TreeViewEventHandler(this.OnAfterSelect);
			this.activityTree.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.OnNodeMouseDoubleClick);
			// 
			// tableLayoutPanel
			// 
			resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
			this.tableLayoutPanel.Controls.Add(this.explanatoryLabel, 0, 0);
			this.tableLayoutPanel.Controls.Add(this.activityTree, 0, 1);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			// 
			// ActivityBrowserControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Controls.Add(this.tableLayoutPanel);
			this.Name = "ActivityBrowserControl";
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
