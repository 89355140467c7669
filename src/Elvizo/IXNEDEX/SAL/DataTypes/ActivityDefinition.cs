namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// An activity of a stored process flow: its descriptor's name and type, its label, the
    /// settings text of its plug-in, how it joins and splits its transitions, and its inputs and
    /// outputs.
    /// </summary>
    public class ActivityDefinition
    {
        public string ID { get; set; }

        public string ActivityName { get; set; }

        public string ActivityType { get; set; }

        public string Label { get; set; }

        public string Settings { get; set; }

        /// <summary>Where the activity stands on the designer's canvas.</summary>
        public float X { get; set; }

        public float Y { get; set; }

        public JoinDefinition Join { get; set; }

        public SplitDefinition Split { get; set; }

        public ActivityDefinitionInputs Inputs { get; set; }

        public ActivityDefinitionOutputs Outputs { get; set; }
    }

    /// <summary>The locations an activity reads.</summary>
    public class ActivityDefinitionInputs
    {
        public ActivityInterfaceLocation[] Inputs { get; set; }
    }

    /// <summary>The locations an activity writes.</summary>
    public class ActivityDefinitionOutputs
    {
        public ActivityInterfaceLocation[] Outputs { get; set; }
    }

    /// <summary>How an activity waits for its incoming transitions (the branch type's name) and their IDs.</summary>
    public class JoinDefinition
    {
        public string JoinType { get; set; }

        public string[] Transitions { get; set; }
    }

    /// <summary>How an activity follows its outgoing transitions (the branch type's name) and their IDs.</summary>
    public class SplitDefinition
    {
        public string SplitType { get; set; }

        public string[] Transitions { get; set; }
    }
}
