/*
 * Maps a saved transition type to its condition object; only "condition" keeps the expression.
 */
namespace Elvizo.IXNEDEX.ProcessFlows.Transitions.Conditions
{
    /// <summary>Makes a transition's condition from its saved type ("simple", "condition", "otherwise") and expression.</summary>
    public class TransitionConditionFactory : ITransitionConditionFactory
    {
        public ITransitionCondition Create(string type, string condition)
        {
            switch (type)
            {
                case "condition":
                    return new ComplexTransitionCondition { Condition = condition };
                case "otherwise":
                    return new OtherwiseTransitionCondition();
                // Any other type, including "simple", null or an unknown name, gives a simple
                // condition, and the expression is dropped.
                default:
                    return new SimpleTransitionCondition();
            }
        }
    }
}
