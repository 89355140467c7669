using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;

namespace Elvizo.IXNEDEX.Versioning.Pane.ViewModels
{
    /// <summary>
    /// A row of the Versions pane: a stored version, or the flow's working copy.
    /// </summary>
    public class VersionHistoryViewModel : VersionHistory
    {
        public bool IsWorkingCopy { get; set; }
    }
}
