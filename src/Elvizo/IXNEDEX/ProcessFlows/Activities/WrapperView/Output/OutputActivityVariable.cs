/*
 * An output-side activity variable with no state of its own; CreateClone returns a new
 * OutputActivityVariable, so clones stay output variables.
 */
using Log = log4net;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Output
{
    public class OutputActivityVariable : AbstractActivityVariable
    {
        #region Constructor

        public OutputActivityVariable()
            :base()
        {
        }

        #endregion

        protected override AbstractActivityVariable CreateClone(AbstractActivityVariable variable)
        {
            return new OutputActivityVariable();
        }
    }
}
