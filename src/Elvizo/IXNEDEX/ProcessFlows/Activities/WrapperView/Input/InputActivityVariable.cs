/*
 * An input-side activity variable with no state of its own; CreateClone returns a new
 * InputActivityVariable, so clones stay input variables.
 */
using Log = log4net;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Input
{
    public class InputActivityVariable : AbstractActivityVariable
    {

        #region Constructor

        public InputActivityVariable()
            :base()
        {
        }

        #endregion

        protected override AbstractActivityVariable CreateClone(AbstractActivityVariable variable)
        {
            return new InputActivityVariable();
        }
    }
}
