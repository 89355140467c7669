using System;
using System.Collections;
using Infragistics.Win.UltraWinTree;

namespace CommonUtils.Assist
{
    /// <summary>Orders the nodes of a palette tree: folders (nodes with children) first, then by text, ignoring case.</summary>
    public class ToolboxNodeComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            var a = x as UltraTreeNode;
            var b = y as UltraTreeNode;
            if (a == null || b == null)
            {
                return string.Compare(Convert.ToString(x), Convert.ToString(y), StringComparison.OrdinalIgnoreCase);
            }
            bool aFolder = a.Nodes.Count > 0;
            bool bFolder = b.Nodes.Count > 0;
            if (aFolder != bFolder)
            {
                return aFolder ? -1 : 1;
            }
            return string.Compare(a.Text, b.Text, StringComparison.OrdinalIgnoreCase);
        }
    }
}
