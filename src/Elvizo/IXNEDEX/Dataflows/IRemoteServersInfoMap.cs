using System.Collections.Generic;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Dataflows
{
    /// <summary>
    /// The server's remote servers, as they are now.
    /// </summary>
    public interface IRemoteServersInfoMap
    {
        IList<RemoteServerDescriptor> RemoteServers { get; }
    }
}
