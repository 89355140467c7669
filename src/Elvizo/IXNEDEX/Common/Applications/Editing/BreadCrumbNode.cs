/*
 * Holds one breadcrumb entry: its display Text and a link to its Parent. A trail can be followed
 * upward from any node until Parent is null, and Text is empty by default.
 */
using System;
namespace Elvizo.IXNEDEX.Common.Applications.Editing
{
    public class BreadCrumbNode
    {
        public BreadCrumbNode()
        {
            Parent = null;
            Text = String.Empty;
        }

        public BreadCrumbNode(string text)
        {
            Parent = null;
            Text = text;
        }

        public BreadCrumbNode(string text, BreadCrumbNode parent)
        {
            Parent = parent;
            Text = text;
        }

        public BreadCrumbNode Parent { get; set; }

        public string Text { get; set; }
    }
}
