/*
 * Builds a signature string for a control tree from its controls' type names joined by colons, in
 * depth-first order. The ref counter is incremented once per control visited, not once per nesting
 * level, so at most ten type names appear. For example, a root with fifteen children yields the
 * root's name followed by nine children's names.
 */
using System.Text;
using System.Windows.Forms;

namespace Elvizo.ESDCommonUI
{
    internal class HashGenerator
    {
        private readonly Control control;

        internal HashGenerator(Control control)
        {
            this.control = control;
        }

        internal string CreateHashString()
        {
            var currentDepth = 0;

            return CreateHashString(control, ref currentDepth);
        }

        private string CreateHashString(Control ctrl, ref int currentDepth)
        {
            var result = new StringBuilder();

            if (ctrl != null &&
                currentDepth < 10)
            {
                result.Append(ctrl.GetType().Name);

                currentDepth++;

                foreach (Control childCtrl in ctrl.Controls)
                {
                    if (currentDepth >= 10)
                    {
                        break;
                    }

                    result.Append(":")
                          .Append(CreateHashString(childCtrl, ref currentDepth));
                }
            }

            return result.ToString();
        }
    }
}
