/*
 * Contract for getting an editing context for a flow version and entity type.
 */
using Elvizo.IXNEDEX.Common.Applications.Editing;
using Elvizo.IXNEDEX.SAL.DataTypes.Versioning;

namespace Elvizo.IXNEDEX.Versioning.Pane.BL
{
    public interface IEditingContextRetriever
    {
        IEditingContext Get(VersionHistory version, string entityType);
    }
}
