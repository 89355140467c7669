using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
using Elvizo.IXNEDEX.ProcessFlows.Properties;
using UIResources = Elvizo.IXNEDEX.ProcessFlows.Properties.Resources;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Targets
{
    /// <summary>
    /// A target that represents a "Use default file" option.
    /// </summary>
    internal class UseDefaultFileTarget : AbstractVariableTarget
    {
        /// <summary>
        /// Gets the text of the target.
        /// </summary>
        public override string Text
        {
            get { return UIResources.UseJobSpecifiedFile; }
        }

        /// <summary>
        /// Returns a copy of the target.
        /// </summary>
        /// <returns>An identical copy to the target.</returns>
        public override object Clone()
        {
            // The clone gets a new ID from the base constructor, unlike the file targets, which
            // copy theirs.
            return new UseDefaultFileTarget();
        }
    }
}
