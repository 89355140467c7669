namespace Elvizo.IXNEDEX.ProcessFlows.Transitions.Conditions
{
    /// <summary>The condition of a transition that is always taken when its activity ends.</summary>
    public class SimpleTransitionCondition : ITransitionCondition
    {
        public string Label
        {
            get { return string.Empty; }
        }
    }
}
