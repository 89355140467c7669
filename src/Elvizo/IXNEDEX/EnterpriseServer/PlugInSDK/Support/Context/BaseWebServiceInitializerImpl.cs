namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context
{
    using System;
    using System.Web.Services.Protocols;

    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
    using Elvizo.IXNEDEX.SAL;

    using IWebServiceInitializer = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.IWebServiceInitializer;

    /// <summary>
    /// Provides a base implementation of the <see cref="IWebServiceInitializer"/> interface. Encapsulates
    /// the logic necessary to initialize a web client proxy.
    /// </summary>
    public abstract class BaseWebServiceInitializerImpl : IWebServiceInitializer
    {
        #region Private Constants

        /// <summary>
        /// These three constants build the remote-server query argument; the separator depends on
        /// whether the path already carries a query string.
        /// </summary>
        private const string AppendString = "&";
        private const string QueryString = "?";
        private const string ServerIdFormat = "spectrum.remoteserver.id={0}";

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseWebServiceInitializerImpl"/> class.
        /// </summary>
        protected BaseWebServiceInitializerImpl()
        {
        }

        #endregion

        #region IWebServiceInitializer Members

        /// <summary>
        /// Initialize the given web client proxy object with the connection information for the current server connection.
        /// </summary>
        /// <param name="webClientProtocol">Proxy object to initialize for web service calls.</param>
        /// <param name="path">Path to web service, usually from the EnterpriseApplication_PlugIns project</param>
        public abstract void Initialize(WebClientProtocol webClientProtocol, string path);

        /// <summary>
        /// Initialize the given web client proxy object with the connection information for the current server connection.
        /// </summary>
        /// <param name="webClientProtocol">Proxy object to initialize for web service calls.</param>
        /// <param name="path">Path to web service, usually from the EnterpriseApplication_PlugIns project</param>
        /// <param name="context">PlugIn context which allows the web service proxy to be initialized with information necessary
        /// for the client connection other than what is available in the current server connection or has been set in the web.config file.</param>
        public abstract void Initialize(WebClientProtocol webClientProtocol, string path, IPlugInContext context);
        
        /// <summary>
        /// Initialize the given web client proxy object with the connection information for the current server connection.
        /// </summary>
        /// <param name="webClientProtocol">Proxy object to initialize for web service calls.</param>
        /// <param name="gatewayType">Type of web service being initialized.</param>
        /// <param name="path">Path to web service, usually from the EnterpriseApplication_PlugIns project</param>
        protected void Initialize(WebClientProtocol webClientProtocol, GatewayType gatewayType, string path)
        {
            // Only HTTP proxies carry a URL and cookie container, so any other WebClientProtocol
            // is rejected before the connection touches it.
            HttpWebClientProtocol webProxyObject = webClientProtocol as HttpWebClientProtocol;
            if (webProxyObject == null)
            {
                // Thrown for null as well as for non-HTTP proxies, since the as-cast yields null
                // in both cases.
                throw new ArgumentException("Must pass an instance of HttpWebClientProtocol to Initialize");
            }

            // insert the proper url and cookie into the web client
            ServiceFacade.Instance.Connection.InitWebClient(webProxyObject, gatewayType, path);           
        }

        /// <summary>
        /// Initialize the given web client proxy object with the connection information for the current server connection.
        /// </summary>
        /// <param name="webClientProtocol">Proxy object to initialize for web service calls.</param>
        /// <param name="gatewayType">Type of web service being initialized.</param>
        /// <param name="path">Path to web service, usually from the EnterpriseApplication_PlugIns project</param>
        /// <param name="context">PlugIn context which allows the web service proxy to be initialized with information necessary
        /// for the client connection other than what is available in the current server connection or has been set in the web.config file.</param>
        protected void Initialize(WebClientProtocol webClientProtocol, GatewayType gatewayType, string path, IPlugInContext context)
        {
            // If we are running under the spectrum main app process, we'll need to inform the web service which 
            // RemoteServerInfo to use. We do this by appending a query string with the RemoteServerInfo ID to the web service URL. 
            if (context.ServerId != null)
            {
                // The id is formatted with the current culture's default ToString of ServerId;
                // example with id 7: "spectrum.remoteserver.id=7".
                string remoteServerArg = string.Format(ServerIdFormat, context.ServerId);
                // A path that already has "?" gets "&" instead, so "svc.asmx?x=1" becomes
                // "svc.asmx?x=1&spectrum.remoteserver.id=7" rather than gaining a second "?".
                if (path.Contains(QueryString))
                {
                    path = path + AppendString + remoteServerArg;
                }
                else
                {
                    path = path + QueryString + remoteServerArg;
                }
            }

            // When ServerId is null the path passes through unchanged, so the proxy uses the
            // current server connection alone.
            this.Initialize(webClientProtocol, gatewayType, path);
        }

        #endregion
    }
}
