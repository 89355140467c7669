using System.Collections.Generic;

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// A server that can run a stage: the local server or a remote one.
    /// </summary>
    public class serverStageDefaults
    {
        public string serverId;

        public bool local;
    }

    /// <summary>
    /// The servers that can run a stage.
    /// </summary>
    public class ServerStageDefaultsCollection : List<serverStageDefaults>
    {
        /// <summary>The server with this id, or null.</summary>
        public serverStageDefaults GetByServerId(string serverId)
        {
            return Find(s => s.serverId == serverId);
        }

        /// <summary>The local server, or null.</summary>
        public serverStageDefaults GetLocalServer()
        {
            return Find(s => s.local);
        }
    }
}
