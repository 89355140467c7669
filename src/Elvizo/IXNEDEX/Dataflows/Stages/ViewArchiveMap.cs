using System.Collections.Generic;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Dataflows.Stages
{
    /// <summary>The server's view archives by name.</summary>
    public class ViewArchiveMap : Dictionary<string, ViewArchive>
    {
    }
}
