using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Dataflows.Stages.Views.RemoteOptions
{
    /// <summary>
    /// The server that runs a stage, chosen among the servers of its descriptor.
    /// </summary>
    public class RemoteServiceOptionsModel
    {
        private ServerStageDefaultsCollection servers = new ServerStageDefaultsCollection();

        /// <summary>The server as saved in the stage.</summary>
        public serverStageDefaults InitialRemoteServer { get; set; }

        /// <summary>The server as chosen now.</summary>
        public serverStageDefaults RemoteServer { get; set; }

        /// <summary>The servers that can run the stage.</summary>
        public ServerStageDefaultsCollection Servers
        {
            get { return servers; }
        }

        public void InitializeRemoteServerStageDefaults(ServerStageDefaultsCollection serverStageDefaults, string serverId)
        {
            servers = serverStageDefaults ?? new ServerStageDefaultsCollection();
        }

        /// <summary>Drops the choice made since the last save.</summary>
        public void Initialize()
        {
            RemoteServer = InitialRemoteServer;
        }

        public void Save()
        {
            InitialRemoteServer = RemoteServer;
        }

        /// <summary>True when a server other than the local one can run the stage.</summary>
        public bool HasRemoteRouting()
        {
            return servers.Exists(s => !s.local);
        }
    }
}
