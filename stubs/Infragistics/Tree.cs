// Stand-in for the Infragistics library: tree built on a TreeView whose nodes have keys, images, appearances and sorted child collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public enum SortType { Default, None, Ascending, Descending }
    public enum ShowExpansionIndicator { Default, Always, Never, CheckOnExpand, CheckOnDisplay }

    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);

    public class SelectEventArgs : EventArgs
    {
        internal SelectEventArgs(SelectedNodesCollection selections) { NewSelections = selections; }
        public SelectedNodesCollection NewSelections { get; private set; }
    }

    public class SelectedNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly List<UltraTreeNode> list;

        internal SelectedNodesCollection(IEnumerable<UltraTreeNode> nodes) { list = nodes.ToList(); }

        public int Count { get { return list.Count; } }
        public UltraTreeNode this[int index] { get { return list[index]; } }

        public IEnumerator<UltraTreeNode> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>Settings for a node, a node collection or the whole tree: look, expansion indicator and the order of child nodes.</summary>
    public class Override
    {
        private SortType sort;
        private IComparer sortComparer;
        internal Action Changed;

        public Override()
        {
            NodeAppearance = new Appearance();
            NodeAppearance.Changed += (s, e) => Changed?.Invoke();
        }

        public Appearance NodeAppearance { get; private set; }
        public ShowExpansionIndicator ShowExpansionIndicator { get; set; }
        public SortType Sort { get { return sort; } set { sort = value; Changed?.Invoke(); } }
        public IComparer SortComparer { get { return sortComparer; } set { sortComparer = value; Changed?.Invoke(); } }
    }

    /// <summary>Images shown at a node's left: Images or indexes into the tree's image list.</summary>
    public class ImagesCollection : IEnumerable
    {
        private readonly List<object> list = new List<object>();
        private readonly UltraTreeNode owner;

        internal ImagesCollection(UltraTreeNode owner) { this.owner = owner; }

        public int Count { get { return list.Count; } }
        public object this[int index] { get { return list[index]; } }

        public int Add(object image) { list.Add(image); owner.Refresh(); return list.Count - 1; }
        public void Clear() { list.Clear(); owner.Refresh(); }

        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class NodeEnumerator : IEnumerator<UltraTreeNode>
    {
        private readonly IEnumerator<UltraTreeNode> inner;

        internal NodeEnumerator(IEnumerable<UltraTreeNode> nodes) { inner = nodes.ToList().GetEnumerator(); }

        public UltraTreeNode Current { get { return inner.Current; } }
        object IEnumerator.Current { get { return Current; } }
        public bool MoveNext() { return inner.MoveNext(); }
        public void Reset() { inner.Reset(); }
        public void Dispose() { inner.Dispose(); }
    }

    /// <summary>The child nodes of a node or the root nodes of a tree, by index or key, kept in the order their Override asks for.</summary>
    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly TreeNodeCollection nodes;
        private readonly Func<UltraTree> tree;
        private readonly List<UltraTreeNode> hidden = new List<UltraTreeNode>();

        internal TreeNodesCollection(TreeNodeCollection nodes, Func<UltraTree> tree)
        {
            this.nodes = nodes;
            this.tree = tree;
            Override = new Override();
            Override.Changed = Sort;
        }

        public Override Override { get; private set; }
        public int Count { get { return nodes.Count + hidden.Count; } }
        public UltraTreeNode this[int index] { get { return index < nodes.Count ? (UltraTreeNode)nodes[index] : hidden[index - nodes.Count]; } }
        public UltraTreeNode this[string key] { get { return this.FirstOrDefault(n => n.Key == key); } }

        public bool Exists(string key) { return this[key] != null; }

        public UltraTreeNode Add() { return Add(null, null); }
        public UltraTreeNode Add(string key) { return Add(key, key); }
        public UltraTreeNode Add(string key, string text) { return Add(new UltraTreeNode(key, text)); }

        public UltraTreeNode Add(UltraTreeNode node)
        {
            node.Owner = this;
            if (!node.Visible)
            {
                hidden.Add(node);
                return node;
            }
            nodes.Add(node);
            node.Attached();
            Sort();
            return node;
        }

        public void AddRange(UltraTreeNode[] range) { foreach (UltraTreeNode node in range) Add(node); }
        public void Remove(UltraTreeNode node) { nodes.Remove(node); hidden.Remove(node); }
        public void Clear() { nodes.Clear(); hidden.Clear(); }

        public NodeEnumerator GetEnumerator() { return new NodeEnumerator(nodes.Cast<UltraTreeNode>().Concat(hidden)); }

        /// <summary>A hidden node leaves the TreeView's nodes but stays in the collection; shown again, it goes back. The tree's selection stays.</summary>
        internal void VisibleChanged(UltraTreeNode node)
        {
            if (node.Visible && hidden.Remove(node))
            {
                nodes.Add(node);
                node.Attached();
                Sort();
            }
            else if (!node.Visible && nodes.Contains(node))
            {
                KeepingSelection(() => nodes.Remove(node));
                hidden.Add(node);
            }
        }

        /// <summary>Changes the TreeView's nodes with no AfterSelect: the tree's selected node stays selected (none, once it has left the tree).</summary>
        private void KeepingSelection(Action change)
        {
            if (tree() == null) change(); else tree().KeepSelection(change);
        }
        IEnumerator<UltraTreeNode> IEnumerable<UltraTreeNode>.GetEnumerator() { return GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        /// <summary>Orders the nodes by the comparer, else by text, when the Override (or the tree's) asks for a sort.</summary>
        private void Sort()
        {
            SortType sort = Override.Sort;
            IComparer comparer = Override.SortComparer;
            if (sort == SortType.Default && tree() != null) { sort = tree().Override.Sort; comparer = comparer ?? tree().Override.SortComparer; }
            if ((sort != SortType.Ascending && sort != SortType.Descending) || nodes.Count < 2) return;
            List<TreeNode> sorted = nodes.Cast<TreeNode>().ToList();
            Comparison<TreeNode> compare = comparer != null ? (Comparison<TreeNode>)((a, b) => comparer.Compare(a, b)) : (a, b) => string.Compare(a.Text, b.Text, StringComparison.CurrentCulture);
            sorted = sorted.OrderBy(n => n, Comparer<TreeNode>.Create(sort == SortType.Descending ? (a, b) => compare(b, a) : compare)).ToList();
            if (sorted.SequenceEqual(nodes.Cast<TreeNode>())) return;
            KeepingSelection(() => { nodes.Clear(); nodes.AddRange(sorted.ToArray()); });
        }
    }

    /// <summary>A node: key, text, tag, child nodes, images and look; selection, drag and expansion as a TreeNode's.</summary>
    public class UltraTreeNode : TreeNode
    {
        private TreeNodesCollection children;
        private ImagesCollection leftImages;
        private readonly Override over = new Override();
        private bool expanded;
        private bool visible = true;

        public UltraTreeNode() : this(null, null) { }

        public UltraTreeNode(string key, string text) : base(text ?? "")
        {
            Name = key ?? "";
            over.Changed = Refresh;
        }

        public string Key { get { return Name; } set { Name = value; } }
        public Override Override { get { return over; } }
        public ImagesCollection LeftImages { get { return leftImages ?? (leftImages = new ImagesCollection(this)); } }
        public new TreeNodesCollection Nodes { get { return children ?? (children = new TreeNodesCollection(base.Nodes, () => Control)); } }
        public new UltraTreeNode Parent { get { return base.Parent as UltraTreeNode; } }
        public UltraTree Control { get { return TreeView as UltraTree; } }
        public bool IsRootLevelNode { get { return base.Parent == null; } }
        public bool Visible { get { return visible; } set { if (visible == value) return; visible = value; Owner?.VisibleChanged(this); } }
        internal TreeNodesCollection Owner { get; set; }

        public virtual bool IsDraggable { get { return true; } }
        public virtual bool IsSelectable { get { return true; } }

        public virtual bool Selected
        {
            get { return TreeView != null && TreeView.SelectedNode == this; }
            set
            {
                if (TreeView == null) return;
                if (value && TreeView.SelectedNode != this) TreeView.SelectedNode = this;
                else if (!value && TreeView.SelectedNode == this) TreeView.SelectedNode = null;
            }
        }

        public bool Expanded
        {
            get { return TreeView == null ? expanded : IsExpanded; }
            set
            {
                expanded = value;
                if (value) Expand(); else Collapse();
            }
        }

        public void BringIntoView() { EnsureVisible(); }
        public void BringIntoView(bool ensureParentsExpanded) { EnsureVisible(); }

        internal void Attached()
        {
            Refresh();
            if (expanded) Expand();
            foreach (TreeNode child in base.Nodes) (child as UltraTreeNode)?.Attached();
        }

        /// <summary>Shows the node's look: colours, bold, and its first left image (else the appearance's image).</summary>
        internal void Refresh()
        {
            Appearance a = over.NodeAppearance;
            ForeColor = a.ForeColor;
            BackColor = a.BackColor;
            UltraTree tree = Control;
            if (tree == null) return;
            NodeFont = a.FontData.Bold == DefaultableBoolean.Default ? null : new Font(tree.Font, a.FontData.IsBold ? FontStyle.Bold : FontStyle.Regular);
            object image = leftImages != null && leftImages.Count > 0 ? leftImages[0] : a.Image;
            if (image != null || tree.HasImages) ImageKey = SelectedImageKey = tree.ImageKeyOf(image);
        }
    }

    /// <summary>A tree on a TreeView: root nodes by key, the active node, AfterSelect with the new selection; nodes that aren't selectable can't be selected.</summary>
    public class UltraTree : TreeView, System.ComponentModel.ISupportInitialize
    {
        private TreeNodesCollection roots;
        private ImageList userImages;
        private bool selecting;

        public UltraTree()
        {
            Override = new Override();
            Override.Changed = () => { foreach (UltraTreeNode n in Nodes) n.Refresh(); };
            HideSelection = false;
        }

        public new event AfterNodeSelectEventHandler AfterSelect;
        public event UIElementEventHandler MouseEnterElement;
        private UltraTreeNode textUnderMouse;
        private TreeNode keptNode;

        /// <summary>The tree's element: ElementFromPoint gives a node's text element within its selectable area.</summary>
        public UIElement UIElement { get { return new TreeUIElement(this); } }
        public Color ImageTransparentColor { get; set; }

        public Override Override { get; private set; }
        public new TreeNodesCollection Nodes { get { return roots ?? (roots = new TreeNodesCollection(base.Nodes, () => this)); } }
        public UltraTreeNode ActiveNode { get { return (IsHandleCreated ? SelectedNode : SelectedNode ?? keptNode) as UltraTreeNode; } set { keptNode = null; SelectedNode = value; } }

        /// <summary>The TreeView forgets its selected node with its handle (when a dialog closes); the tree's active node stays.</summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            keptNode = SelectedNode;
            base.OnHandleDestroyed(e);
        }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }

        /// <summary>The images that node image indexes refer to.</summary>
        public new ImageList ImageList { get { return userImages; } set { userImages = value; } }

        public UltraTreeNode GetNodeFromPoint(Point point) { return GetNodeAt(point) as UltraTreeNode; }
        public UltraTreeNode GetNodeFromPoint(int x, int y) { return GetNodeAt(x, y) as UltraTreeNode; }

        public void BeginInit() { }
        public void EndInit() { }

        internal bool HasImages { get { return base.ImageList != null; } }

        /// <summary>The key of an image (an Image or an index into ImageList) in the images the TreeView draws; a blank one for none.</summary>
        internal string ImageKeyOf(object image)
        {
            if (base.ImageList == null)
            {
                base.ImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
                base.ImageList.Images.Add("blank", new Bitmap(16, 16));
            }
            Image picture = image is int && userImages != null && (int)image >= 0 && (int)image < userImages.Images.Count ? userImages.Images[(int)image] : image as Image;
            if (picture == null) return "blank";
            string key = "i" + RuntimeHelpers.GetHashCode(picture);
            if (!base.ImageList.Images.ContainsKey(key)) base.ImageList.Images.Add(key, picture);
            return key;
        }

        /// <summary>MouseEnterElement with the node text's element when the mouse comes onto a node's text, with the tree's element when it leaves it.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            UIElement element = UIElement.ElementFromPoint(e.Location);
            UltraTreeNode node = (element as NodeTextUIElement)?.Node;
            if (node == textUnderMouse) return;
            textUnderMouse = node;
            MouseEnterElement?.Invoke(this, new UIElementEventArgs(element ?? UIElement));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (textUnderMouse == null) return;
            textUnderMouse = null;
            MouseEnterElement?.Invoke(this, new UIElementEventArgs(UIElement));
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            UltraTreeNode node = e.Node as UltraTreeNode;
            if (node != null && !node.IsSelectable) e.Cancel = true;
            base.OnBeforeSelect(e);
        }

        /// <summary>Runs a change of the TreeView's nodes, which selects other nodes as it goes, raising no AfterSelect; then selects again the node that was selected, if it is still in the tree.</summary>
        internal void KeepSelection(Action change)
        {
            TreeNode selected = SelectedNode;
            bool was = selecting;
            selecting = true;
            try
            {
                change();
                SelectedNode = selected != null && selected.TreeView == this ? selected : null;
            }
            finally { selecting = was; }
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            UltraTreeNode node = e.Node as UltraTreeNode;
            if (selecting || node == null) return;
            selecting = true;
            try { node.Selected = true; }
            finally { selecting = false; }
            AfterSelect?.Invoke(this, new SelectEventArgs(new SelectedNodesCollection(new[] { node })));
        }
    }
}

namespace Infragistics.Win.UltraWinTree
{
    /// <summary>The element of the whole tree.</summary>
    internal class TreeUIElement : UIElement
    {
        private readonly UltraTree tree;

        public TreeUIElement(UltraTree tree) : base(null, tree.ClientRectangle) { this.tree = tree; }

        /// <summary>Over a node: its text element when on its text, else its selectable area; the tree's element elsewhere.</summary>
        public override UIElement ElementFromPoint(Point point)
        {
            UltraTreeNode node = tree.GetNodeFromPoint(point);
            if (node == null) return Rect.Contains(point) ? this : null;
            var area = new NodeSelectableAreaUIElement(this, new Rectangle(0, node.Bounds.Y, tree.ClientSize.Width, node.Bounds.Height), node);
            return node.Bounds.Contains(point) ? new NodeTextUIElement(area, node.Bounds, node) : (UIElement)area;
        }
    }

    /// <summary>The row of a node, where a click selects it.</summary>
    public class NodeSelectableAreaUIElement : UIElement
    {
        internal NodeSelectableAreaUIElement(UIElement parent, Rectangle rect, UltraTreeNode node) : base(parent, rect) { Node = node; }

        public UltraTreeNode Node { get; private set; }
    }

    /// <summary>The text of a node.</summary>
    public class NodeTextUIElement : UIElement
    {
        internal NodeTextUIElement(UIElement parent, Rectangle rect, UltraTreeNode node) : base(parent, rect) { Node = node; }

        public UltraTreeNode Node { get; private set; }
    }
}
