namespace Elvizo.IXNEDEX.ProcessFlows.Transitions.Conditions
{
    /// <summary>The condition of a transition that is taken when no other transition of its activity is.</summary>
    public class OtherwiseTransitionCondition : ITransitionCondition
    {
        public string Label
        {
            get { return "otherwise"; }
        }
    }
}
