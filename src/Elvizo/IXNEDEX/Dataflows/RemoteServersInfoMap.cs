using System.Collections.Generic;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Dataflows
{
    /// <summary>
    /// The server's remote servers, asked of the server each time they are read.
    /// </summary>
    public class RemoteServersInfoMap : IRemoteServersInfoMap
    {
        public IList<RemoteServerDescriptor> RemoteServers
        {
            get { return ServiceFacade.Instance.ServerService.GetRemoteServers(); }
        }
    }
}
