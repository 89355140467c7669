namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A transition of a stored process flow: its label, its type ("simple", "otherwise" or
    /// "condition") with the condition text, and the IDs of the activities it joins.
    /// </summary>
    public class TransitionDefinition
    {
        public string ID { get; set; }

        public string Label { get; set; }

        public string TransitionType { get; set; }

        public string Condition { get; set; }

        public string FromActivity { get; set; }

        public string ToActivity { get; set; }
    }
}
