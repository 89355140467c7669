namespace Elvizo.IXNEDEX.Dataflows.Stages
{
    /// <summary>The saved dataflow that a user service's stage runs, once read.</summary>
    public class DataflowInfo
    {
        public Dataflow Dataflow { get; set; }
    }
}
