namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base
{
    /// <summary>
    /// A locale as the server names it: a language ("en"), a country ("US") and a variant, each
    /// empty when not given.
    /// </summary>
    public class Locale
    {
        public string Language { get; set; }

        public string Country { get; set; }

        public string Variant { get; set; }
    }
}
