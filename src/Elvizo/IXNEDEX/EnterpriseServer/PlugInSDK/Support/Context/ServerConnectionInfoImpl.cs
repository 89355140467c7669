namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context
{
    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

    /// <summary>
    /// The server and user that the host is signed in with.
    /// </summary>
    public class ServerConnectionInfoImpl : IServerConnectionInfo
    {
        public ServerConnectionInfoImpl(string userName, string server, string port)
        {
            UserName = userName;
            Server = server;
            Port = port;
        }

        public string UserName { get; private set; }

        public string Server { get; private set; }

        public string Port { get; private set; }
    }
}
