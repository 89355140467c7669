// Stand-in for the server access layer's set-up of web-service proxies: a proxy is pointed at the server's URL of its service.
using System.Net;
using System.Web.Services.Protocols;

namespace Elvizo.IXNEDEX.SAL
{
    public partial class Connection
    {
        /// <summary>Points the proxy at the service's path on the server through the gateway, with a cookie container for the session.</summary>
        public void InitWebClient(HttpWebClientProtocol webClient, GatewayType gatewayType, string path)
        {
            webClient.Url = GetUrl(gatewayType, path);
            if (webClient.CookieContainer == null)
            {
                webClient.CookieContainer = new CookieContainer();
            }
        }
    }
}
