namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection
{
    /// <summary>What changed the inspection points before the grids are shown again.</summary>
    public enum PointChange
    {
        Refresh,
        Added,
        Deleted,
        Moved
    }
}
