namespace Elvizo.IXNEDEX.ProcessFlows.Transitions.Conditions
{
    /// <summary>The condition of a transition that is taken when its expression holds.</summary>
    public class ComplexTransitionCondition : ITransitionCondition
    {
        public string Condition { get; set; }

        public string Label
        {
            get { return Condition; }
        }
    }
}
