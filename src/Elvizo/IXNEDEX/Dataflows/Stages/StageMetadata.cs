namespace Elvizo.IXNEDEX.Dataflows.Stages
{
    /// <summary>
    /// What a stage is made from, and whether it runs an embedded dataflow.
    /// </summary>
    public class StageMetadata
    {
        public StageInfo StageInfo { get; set; }

        public bool IsSubflow { get; set; }
    }
}
