using Elvizo.IXNEDEX.ProcessFlows.Properties;

namespace Elvizo.IXNEDEX.ProcessFlows.Activities.WrapperView.Targets
{
    /// <summary>
    /// While a flow loads, holds the id of the upstream variable that a reference points to, until
    /// that variable exists and the placeholder is replaced by an UpstreamReferenceTarget.
    /// </summary>
    public class UpstreamPlaceholderTarget : AbstractVariableTarget
    {
        public UpstreamPlaceholderTarget(string referencedLocationId)
        {
            ID = referencedLocationId;
        }

        public override string Text
        {
            get { return Resources.NoDefinedTarget; }
        }

        public override object Clone()
        {
            return new UpstreamPlaceholderTarget(ID);
        }
    }
}
