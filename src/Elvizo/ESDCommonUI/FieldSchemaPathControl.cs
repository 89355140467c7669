/*
 * Builds a tree of field names, their types and nested schema fields from IField definitions, tags
 * reachable nodes with slash-separated paths such as "Order/Id", and lets a dialog choose one
 * path. Add feeds fields through ProcessField and ProcessFieldType, which recurse through list and
 * schema types and colour each node by kind. SelectableFieldPaths bolds the allowed paths among
 * nodes already built, so it should be set after Add. The selection handler and SelectNode drive
 * the OK button of the dialog set through Dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.Utilities;
using Elvizo.ESDCommonUI.Properties;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

namespace Elvizo.ESDCommonUI
{
    public partial class FieldSchemaPathControl : UserControl, IFieldSchemaPathControl
    {
        /// <summary>
        /// Running counter for node keys, incremented on every node added; Initialize does not
        /// reset it, so keys keep rising across reloads.
        /// </summary>
        private int key;
        /// <summary>
        /// May be null, in which case the OK button is never touched.
        /// </summary>
        private ICommonEditorDialog dialog;
        private const string PATH_SEPARATOR = "/";
        /// <summary>
        /// Empty or null means any node carrying a string path may be chosen; otherwise only these
        /// paths enable OK.
        /// </summary>
        private List<string> selectableFieldPaths;
        public FieldSchemaPathControl()
        {
            this.InitializeComponent();
            this.selectableFieldPaths = new List<string>();
            this.ultraTree1.AfterSelect += ultraTree1_AfterSelect;
        }

        /// <summary>
        /// Only removes nodes; the selectable paths and the key counter are kept.
        /// </summary>
        public void Initialize()
        {
            this.ultraTree1.Nodes.Clear();
        }

        /// <summary>
        /// Unlike the single-field overload, this adds without BeginUpdate/EndUpdate.
        /// </summary>
        public void Add(List<IField> fields)
        {
            foreach (IField field in fields)
            {
                this.ProcessField(field, this.ultraTree1.Nodes);
            }
            this.ultraTree1.Nodes.Override.Sort = SortType.Ascending;
            this.ultraTree1.ExpandAll();
        }

        public void Add(IField field)
        {
            try
            {
                this.ultraTree1.BeginUpdate();
                this.ProcessField(field, this.ultraTree1.Nodes);
                this.ultraTree1.Nodes.Override.Sort = SortType.Ascending;
                this.ultraTree1.ExpandAll();
            }
            finally
            {
                this.ultraTree1.EndUpdate();
            }
        }

        /// <summary>
        /// Only styles nodes that exist now; nodes added later are not bolded until this is set
        /// again.
        /// </summary>
        public List<string> SelectableFieldPaths
        {
            set
            {
                this.selectableFieldPaths = value;
                this.SetupSelectableFields(this.ultraTree1.Nodes);
            }
        }

        public string SelectedFieldPath
        {
            get
            {
                // Returns null when the active node's Tag is not a string, such as a top-level
                // field node or a nested field of schema type, whose Tag stays the IField.
                return this.ultraTree1.ActiveNode.Tag as string;
            }
            set
            {
                this.SelectNode(value, this.ultraTree1.Nodes);
            }
        }

        public ICommonEditorDialog Dialog
        {
            set
            {
                this.dialog = value;
            }
        }


        /// <summary>
        /// Resolves "Order/Id" by finding a node named "Order" anywhere below nodes, then searching
        /// from its first child (the type node) for "Id"; the match is selected and scrolled into
        /// view.
        /// </summary>
        private void SelectNode(string fieldPath, TreeNodesCollection nodes)
        {
            if (this.dialog != null)
            {
                // Runs on every recursive step, so OK starts disabled until a selection re-enables
                // it.
                this.dialog.EnableButton(Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.EditorButtons.OK, false);
            }

            if (string.IsNullOrEmpty(fieldPath) || nodes == null)
            {
                return;
            }

            if (fieldPath.Contains(PATH_SEPARATOR))
            {
                string nodeName = fieldPath.Substring(0, fieldPath.IndexOf(PATH_SEPARATOR));
                UltraTreeNode node = this.FindNode(nodeName, nodes);
                if (node != null)
                {
                    using (NodeEnumerator enumerator = node.Nodes.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            var n = enumerator.Current;
                            this.SelectNode(fieldPath.Substring(fieldPath.IndexOf(PATH_SEPARATOR) + 1), n.Nodes);
                            // Only the first child is followed, which skips the one type node that
                            // sits between a field and its nested fields.
                            break;
                        }
                    }
                }
            }
            else
            {
                UltraTreeNode node = this.FindNode(fieldPath, nodes);
                if (node != null)
                {
                    node.Selected = true;
                    node.BringIntoView(true);
                }
            }
        }

        /// <summary>
        /// Depth-first pre-order search by display text; returns the first match, or null when
        /// nothing matches or the collection is empty.
        /// </summary>
        private UltraTreeNode FindNode(string name, TreeNodesCollection nodes)
        {
            UltraTreeNode retNode = null;
            using (NodeEnumerator enumerator = nodes.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    UltraTreeNode n = enumerator.Current;
                    retNode = n.Text == name ? n : this.FindNode(name, n.Nodes);
                    if (retNode != null)
                    {
                        break;
                    }
                }
            }
            return retNode;
        }

        private void SetupSelectableFields(TreeNodesCollection nodes)
        {
            using (NodeEnumerator enumerator = nodes.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    UltraTreeNode n = enumerator.Current;
                    var fieldPath = n.Tag as string;
                    // Nodes whose Tag is not a string give a null path and stay bold only if the
                    // list itself contains null.
                    n.Override.NodeAppearance.FontData.Bold = this.selectableFieldPaths.Contains(fieldPath)
                        ? DefaultableBoolean.True
                        : DefaultableBoolean.False;
                    if (n.Nodes.Count > 0)
                    {
                        this.SetupSelectableFields(n.Nodes);
                    }
                }
            }
        }

        /// <summary>
        /// Top-level fields keep no Tag on their own node and start the path with just their name.
        /// </summary>
        private void ProcessField(IField field, TreeNodesCollection nodes)
        {
            UltraTreeNode node = nodes.Add(this.key++.ToString(), field.Name);
            this.ProcessFieldType(field.FieldType, node, field.Name);
        }

        /// <summary>
        /// Stores the IField as Tag, which ProcessFieldType overwrites with the path string for
        /// simple and non-simple list types but not for schema types.
        /// </summary>
        private void ProcessField(IField field, TreeNodesCollection nodes, string path)
        {
            UltraTreeNode node = nodes.Add(this.key++.ToString(), field.Name);
            node.Tag = field;
            this.ProcessFieldType(field.FieldType, node, string.Format("{0}{1}{2}", path, PATH_SEPARATOR, field.Name));
        }

        /// <summary>
        /// For a simple type, both the field node (blue) and its type child (green) get the same
        /// path, so either can be picked.
        /// </summary>
        private void ProcessFieldType(IFieldType type, UltraTreeNode node, string path)
        {
            UltraTreeNode retNode = null;
            var sft = type as SimpleFieldType;
            if (sft != null)
            {
                retNode = node.Nodes.Add(this.key++.ToString(), sft.Name);
                this.SetupSimpleFieldNodes(node, path);
                this.SetupSimpleTypeNode(retNode, path);
            }

            var lft = type as ListFieldType;
            if (lft != null)
            {
                // A list of simple items is tagged inside ProcessListField instead; any other list
                // tags the field node here with the list image.
                sft = lft.Item as SimpleFieldType;
                if (sft == null)
                {
                    this.SetupListTypeNode(node, path);
                }
                retNode = this.ProcessListField(lft, node, path);
            }

            var fieldType = type as SchemaFieldType;
            if (fieldType != null)
            {
                // The path goes onto the schema type child, not the field node, so selecting
                // "Order" means selecting its schema node.
                retNode = this.ProcessSchemaField(fieldType, node, path);
                this.SetupSchemaTypeNode(retNode, path);
            }
        }

        private UltraTreeNode ProcessListField(ListFieldType listFieldType, UltraTreeNode node, string path)
        {
            // The intermediate list node takes the ListOfString resource text whatever the item
            // type, and carries no Tag of its own.
            UltraTreeNode retNode = node.Nodes.Add(this.key++.ToString(), Resources.ListOfString);
            var simpleFieldType = listFieldType.Item as SimpleFieldType;
            if (simpleFieldType != null)
            {
                UltraTreeNode innerNode = retNode.Nodes.Add(this.key++.ToString(), simpleFieldType.Name);
                this.SetupSimpleTypeNode(innerNode, path);
                this.SetupSimpleFieldNodes(node, path);
            }
            else
            {
                // The item type is processed under the list node with the same path, so a list
                // adds no path segment.
                this.ProcessFieldType(listFieldType.Item, retNode, path);
            }

            return retNode;
        }

        /// <summary>
        /// Each inner field is added under the schema node with the outer path as prefix, e.g.
        /// "Order" plus "Id" gives "Order/Id".
        /// </summary>
        private UltraTreeNode ProcessSchemaField(SchemaFieldType schemaFieldType, UltraTreeNode node, string path)
        {
            UltraTreeNode retNode = node.Nodes.Add(this.key++.ToString(), schemaFieldType.Name);
            foreach (var field in schemaFieldType.Fields)
            {
                this.ProcessField(field, retNode.Nodes, path);
            }

            return retNode;
        }

        private void SetupSimpleFieldNodes(UltraTreeNode node, string path)
        {
            node.Tag = path;
            node.Override.NodeAppearance.ForeColor = Color.Blue;
        }

        private void SetupSimpleTypeNode(UltraTreeNode node, string path)
        {
            node.Tag = path;
            node.Override.NodeAppearance.ForeColor = Color.Green;
        }

        private void SetupListTypeNode(UltraTreeNode node, string path)
        {
            node.Tag = path;
            node.Override.NodeAppearance.Image = ImageManager.GetImage("type_list.png");
            node.Override.NodeAppearance.ForeColor = Color.DarkGreen;
        }

        private void SetupSchemaTypeNode(UltraTreeNode node, string path)
        {
            node.Tag = path;
            node.Override.NodeAppearance.Image = ImageManager.GetImage("type_schema.png");
            node.Override.NodeAppearance.ForeColor = Color.DarkSeaGreen;
        }

        /// <summary>
        /// Does nothing until Dialog is set.
        /// </summary>
        private void ultraTree1_AfterSelect(object sender, SelectEventArgs e)
        {
            if (this.dialog != null)
            {
                var fieldPath = this.ultraTree1.ActiveNode != null ? this.ultraTree1.ActiveNode.Tag as string : null;
                var enable = this.ultraTree1.ActiveNode != null && !string.IsNullOrEmpty(fieldPath);
                // With a non-empty list, a tagged node such as "Order/Id" enables OK only if that
                // exact string is listed.
                if (enable && this.selectableFieldPaths != null && this.selectableFieldPaths.Count > 0)
                {
                    enable = this.selectableFieldPaths.Contains(fieldPath);
                }
                this.dialog.EnableButton(Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.EditorButtons.OK, enable);
            }
        }
    }
}
