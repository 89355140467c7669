using System;

using Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.VariableControlUI;
using Elvizo.IXNEDEX.ProcessFlows.Properties;
using UIResources = Elvizo.IXNEDEX.ProcessFlows.Properties.Resources;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Targets
{
    /// <summary>
    /// A reference to an activity variable.
    /// </summary>
    public class UpstreamReferenceTarget : AbstractVariableTarget
    {
        /// <summary>
        /// The text for the reference - Reference: ({0})
        /// </summary>
        private const string REFERENCE_TEXT_SUBST = "Reference: ({0})";

        private IActivityVariable variable;

        /// <summary>
        /// Gets the associated activity variable.
        /// </summary>
        public IActivityVariable ActivityVariable
        {
            get { return this.variable; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="activityVariable">An IActivityVariable object.</param>
        public UpstreamReferenceTarget( IActivityVariable activityVariable )
        {
            if ( activityVariable == null )
            {
                throw new ArgumentNullException("activityVariable");
            }

            this.variable = activityVariable;
        }

        /// <summary>
        /// Gets the text to display in the UI.
        /// </summary>
        public override string Text
        {
            get
            {
                string text = string.Empty;
                if ( this.variable != null )
                {
                    // Formats the referenced variable through its ToString.
                    text = string.Format( REFERENCE_TEXT_SUBST, this.variable );
                }

                return text;
            }
        }

        /// <summary>
        /// A copy of this object.
        /// </summary>
        /// <returns>The copied object.</returns>
        public override object Clone()
        {
            // The clone shares the same referenced variable but gets a new ID.
            return new UpstreamReferenceTarget( this.variable );
        }
    }
}
