// Stand-in for the server: the server's own description, its version and remote servers, from its data folder; it licenses no optional feature.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.SAL.Services
{
    public class ServerService
    {
        public string GetServerDisplayVersion()
        {
            return (string)ServerData.Server.Attribute("displayVersion");
        }

        public List<RemoteServerDescriptor> GetRemoteServers()
        {
            return ServerData.Server.Elements("remoteServer")
                .Select(s => new RemoteServerDescriptor { Name = (string)s.Attribute("name"), IsAvailable = (bool)s.Attribute("available") })
                .ToList();
        }

        /// <summary>Whether the server's licence covers an optional feature; the stand-in holds no licence, so never.</summary>
        public bool IsFeatureLicensed(string feature)
        {
            return false;
        }
    }
}
