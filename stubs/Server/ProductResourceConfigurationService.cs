// Stand-in for the server's product resource configuration service: the resource configurations of its data folder (productresources.xml).
using System;
using System.Linq;
using System.Xml.Linq;
using Elvizo.IXNEDEX.WebServiceProxies.ProductResourceConfiguration;

namespace Elvizo.IXNEDEX.SAL.Services
{
    public class ProductResourceConfigurationService
    {
        /// <summary>
        /// The configurations of the module of the product: those kept for the server of that ID,
        /// or for no server in particular (for a null or empty ID, those for no server only).
        /// </summary>
        public ProductResourceConfiguration[] GetConfigurations(string serverId, string product, string module)
        {
            return ServerData.Load("productresources.xml", "configurations").Root.Elements("configuration")
                .Where(c => (string)c.Attribute("product") == product && (string)c.Attribute("module") == module)
                .Where(c => string.IsNullOrEmpty((string)c.Attribute("server")) || (string)c.Attribute("server") == serverId)
                .Select(c => new ProductResourceConfiguration
                {
                    id = new productResourceIdentifier { name = (string)c.Attribute("name"), product = product, module = module },
                    maxActive = (int?)c.Attribute("maxActive") ?? 0,
                    properties = c.Elements("property").Select(p => new ProductResourceConfigurationEntry { key = (string)p.Attribute("key"), value = (string)p.Attribute("value") }).ToArray(),
                })
                .ToArray();
        }
    }
}
