using System.Linq;
using System.Windows.Forms;
using Elvizo.IXNEDEX.Common.Applications.Trees.Generators.Filter;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Infragistics.Win.UltraWinTree;
using UserControl = Elvizo.IXNEDEX.Controls.UserControl;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox
{
    /// <summary>
    /// A palette of the toolbox: a tree that its filters or managers fill with palette nodes, whose
    /// draggable nodes are dragged onto a canvas with their drag objects.
    /// </summary>
    public class ToolboxTreeControl : UserControl
    {
        private readonly UltraTree tree = new UltraTree { Dock = DockStyle.Fill };
        private G1Node pressed;

        public ToolboxTreeControl()
        {
            Controls.Add(tree);
            tree.MouseDown += (sender, e) => pressed = e.Button == MouseButtons.Left ? tree.GetNodeFromPoint(e.Location) as G1Node : null;
            tree.MouseMove += OnMouseMove;
            Load += (sender, e) => Fill();
        }

        /// <summary>The filters that fill the palette, run in order each time the palette is filled.</summary>
        public IChildrenNodeFilter[] Filters { get; set; }

        /// <summary>The manager that gives the stage palette's nodes from the toolbox XML, after the filters' nodes.</summary>
        public StageTreeManager StageTreeManager { get; set; }

        /// <summary>The manager that gives the report palette's nodes, after the filters' nodes.</summary>
        public ReportTreeManager ReportTreeManager { get; set; }

        /// <summary>Fills the palette again from its filters and managers.</summary>
        public void Fill()
        {
            var root = new G1Node();
            foreach (IChildrenNodeFilter filter in Filters ?? new IChildrenNodeFilter[0])
            {
                filter.FilterNodeChildren(root);
            }
            tree.Nodes.Clear();
            var nodes = root.Nodes.Concat(StageTreeManager?.BuildTreeNodes() ?? new UltraTreeNode[0]).Concat(ReportTreeManager?.BuildTreeNodes() ?? new UltraTreeNode[0]);
            foreach (UltraTreeNode node in nodes.ToArray())
            {
                node.Parent?.Nodes.Remove(node);
                tree.Nodes.Add(node);
            }
            tree.ExpandAll();
        }

        /// <summary>A draggable node pressed and moved with the left button is dragged with its drag object.</summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            G1Node node = pressed;
            if (node != null && (e.Button & MouseButtons.Left) != 0 && node.IsDraggable && node.NodeStrategy.DragObject != null)
            {
                pressed = null;
                tree.DoDragDrop(node.NodeStrategy.DragObject, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }
    }
}
