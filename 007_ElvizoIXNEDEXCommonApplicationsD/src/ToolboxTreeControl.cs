using System.Linq;
using System.Windows.Forms;
using Elvizo.IXNEDEX.Common.Applications.Trees.Generators.Filter;
using Elvizo.IXNEDEX.Common.Applications.Trees.Nodes;
using Infragistics.Win.UltraWinTree;
using UserControl = Elvizo.IXNEDEX.Controls.UserControl;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox
{
    /// <summary>
    /// A palette of the toolbox: a tree that its filters fill with palette nodes, whose draggable
    /// nodes are dragged onto a canvas with their drag objects.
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

        /// <summary>Fills the palette again from its filters.</summary>
        public void Fill()
        {
            var root = new G1Node();
            foreach (IChildrenNodeFilter filter in Filters ?? new IChildrenNodeFilter[0])
            {
                filter.FilterNodeChildren(root);
            }
            tree.Nodes.Clear();
            foreach (UltraTreeNode node in root.Nodes.ToArray())
            {
                root.Nodes.Remove(node);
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
