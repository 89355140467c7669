/*
 * Supplies view archives and resource archives as separate lists; Refresh reloads both.
 */
using System.Collections.Generic;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Common.Applications.Console
{
    public interface IViewArchiveRetriever
    {
        List<ViewArchive> ViewArchives { get; }
        List<ViewArchive> ViewResourceArchives { get; }
        void Refresh();
    }
}
