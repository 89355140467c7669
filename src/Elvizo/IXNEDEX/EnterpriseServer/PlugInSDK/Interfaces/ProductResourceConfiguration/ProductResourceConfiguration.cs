namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.ProductResourceConfiguration
{
    /// <summary>The resource configurations (pools and their settings) that a server keeps for the modules of a product.</summary>
    public interface IProductResourceConfigurationService
    {
        /// <summary>The configurations of the module of the product on the server; null when there are none.</summary>
        ProductResourceConfiguration[] GetConfigurations(string serverId, string product, string module);
    }

    /// <summary>A resource configuration: which resource, its settings, and how many may be in use at once.</summary>
    public class ProductResourceConfiguration
    {
        public ProductResourceIdentifier Id { get; set; }

        public ProductResourceConfigurationEntry[] Properties { get; set; }

        public int MaxActive { get; set; }
    }

    /// <summary>Names a resource of a module of a product.</summary>
    public class ProductResourceIdentifier
    {
        public string Name { get; set; }

        public string Product { get; set; }

        public string Module { get; set; }
    }

    /// <summary>A setting of a resource configuration.</summary>
    public class ProductResourceConfigurationEntry
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
