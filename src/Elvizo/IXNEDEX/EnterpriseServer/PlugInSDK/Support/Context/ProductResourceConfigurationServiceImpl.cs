/*
 * Fetches product resource configurations for a server, product and module from
 * ProductResourceConfigurationService and maps the web service proxy objects onto the plug-in
 * interface types. Each configuration's identifier and key/value properties are converted by their
 * own helpers. A null or empty result at any level comes back as null rather than as an empty
 * array.
 */
using System.Linq;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.ProductResourceConfiguration;
using Elvizo.IXNEDEX.SAL.Services;
using Entry = Elvizo.IXNEDEX.WebServiceProxies.ProductResourceConfiguration.ProductResourceConfigurationEntry;
using WSProductResourceIdentifier = Elvizo.IXNEDEX.WebServiceProxies.ProductResourceConfiguration.productResourceIdentifier;
using WSProductResourceConfiguration = Elvizo.IXNEDEX.WebServiceProxies.ProductResourceConfiguration.ProductResourceConfiguration;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context
{
    public class ProductResourceConfigurationServiceImpl : IProductResourceConfigurationService
    {
        private readonly ProductResourceConfigurationService ConfigurationService;

        public ProductResourceConfigurationServiceImpl()
        {
            // Created once per instance and kept, so every GetConfigurations call on this object
            // uses the same service.
            ConfigurationService = new ProductResourceConfigurationService();
        }

        /// <summary>
        /// Calls the ProductResourceConfigurationService.GetConfigurations method
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="product"></param>
        /// <param name="module"></param>
        /// <returns></returns>
        public ProductResourceConfiguration[] GetConfigurations(string serverId, string product, string module)
        {
            return ConvertProductResourceConfigurations(ConfigurationService.GetConfigurations(serverId, product, module));
        }

        /// <summary>
        /// Converts the WS product resource configuration identifier to the plugin interface object
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        static ProductResourceIdentifier ConvertProductResourceIdentifier(WSProductResourceIdentifier identifier)
        {
            ProductResourceIdentifier cIdentifier = null;

            if (identifier != null)
            {
                // Copies name, product and module one to one; a null identifier stays null.
                cIdentifier = new ProductResourceIdentifier { Name = identifier.name, Product = identifier.product, Module = identifier.module };
            }
            return cIdentifier;
        }

        /// <summary>
        /// Converts the WS product resource configuration entry to the plugin interface object
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        static ProductResourceConfigurationEntry[] ConvertProductResourceConfigurationEntry(Entry[] properties)
        {
            ProductResourceConfigurationEntry[] cEntry = null;
            if (properties != null && properties.Length > 0)
            {
                // Each key/value pair maps one to one in the same order; null or empty input
                // yields null.
                cEntry = properties.Select((Entry property) => new ProductResourceConfigurationEntry() { Key = property.key, Value = property.value }).ToArray();
            }
            return cEntry;
        }

        /// <summary>
        /// Converts the WS product resource configuration to the plugin interface object
        /// </summary>
        /// <param name="wsConfigs"></param>
        /// <returns></returns>
        static ProductResourceConfiguration[] ConvertProductResourceConfigurations(
            WSProductResourceConfiguration[] wsConfigs)
        {
            ProductResourceConfiguration[] cConfigs = null;
            if (wsConfigs != null && wsConfigs.Length > 0)
            {
                // Two proxy configurations give a two-element array in the same order. Each
                // element has maxActive copied unchanged, and its Id and Properties converted by
                // the helpers above; either may be null.
                cConfigs = wsConfigs.Select((WSProductResourceConfiguration wsConig) => new ProductResourceConfiguration()
                {
                    Id = ConvertProductResourceIdentifier(wsConig.id),
                    Properties = ConvertProductResourceConfigurationEntry(wsConig.properties),
                    MaxActive = wsConig.maxActive,
                }).ToArray();
            }
            return cConfigs;
        }
    }
}
