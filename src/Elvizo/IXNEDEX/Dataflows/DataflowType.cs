namespace Elvizo.IXNEDEX.Dataflows
{
    /// <summary>What a dataflow does: makes a report, creates data or updates it.</summary>
    public enum DataflowType
    {
        Report,
        Create,
        Update
    }
}
