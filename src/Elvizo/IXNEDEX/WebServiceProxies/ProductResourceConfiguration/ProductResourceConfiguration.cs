namespace Elvizo.IXNEDEX.WebServiceProxies.ProductResourceConfiguration
{
    /// <summary>A resource configuration of a module of a product: which resource, its settings, how many may be in use at once.</summary>
    public class ProductResourceConfiguration
    {
        public productResourceIdentifier id;

        public ProductResourceConfigurationEntry[] properties;

        public int maxActive;
    }

    /// <summary>Names a resource of a module of a product.</summary>
    public class productResourceIdentifier
    {
        public string name;

        public string product;

        public string module;
    }

    /// <summary>A setting of a resource configuration.</summary>
    public class ProductResourceConfigurationEntry
    {
        public string key;

        public string value;
    }
}
