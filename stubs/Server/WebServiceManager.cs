// Stand-in for the server's web-service client: the address and user of the signed-in session.
namespace Elvizo.IXNEDEX.WebServiceProxies
{
    /// <summary>
    /// Singleton whose properties read the signed-in connection's host, user and secure flag.
    /// </summary>
    public class WebServiceManager
    {
        private static readonly WebServiceManager instance = new WebServiceManager();

        public static WebServiceManager Instance
        {
            get { return instance; }
        }

        public string Host
        {
            get { return SAL.ServiceFacade.Instance.Connection.ConfigurationHost; }
        }

        public string UserName
        {
            get { return SAL.ServiceFacade.Instance.Connection.UserName; }
        }

        public bool SecureConnection
        {
            get { return SAL.ServiceFacade.Instance.Connection.SecureConnection; }
        }
    }
}
