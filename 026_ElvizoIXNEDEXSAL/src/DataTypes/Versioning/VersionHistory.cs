namespace Elvizo.IXNEDEX.SAL.DataTypes.Versioning
{
    /// <summary>
    /// A stored version of a flow.
    /// </summary>
    public class VersionHistory
    {
    }
}
