namespace Elvizo.IXNEDEX.ProcessFlows.Activities
{
    /// <summary>
    /// Activity visual cues
    /// </summary>
    public class ActivityVisualCue
    {
        /// <summary>
        /// Get or set the activity unconfig cue.
        /// </summary>
        /// <value>bool</value>
        public bool ActivityUnConfig { get; set; }

        /// <summary>
        /// Get or set the activity error cue.
        /// </summary>
        /// <value>bool</value>
        public bool ActivityError { get; set; }
    }
}
