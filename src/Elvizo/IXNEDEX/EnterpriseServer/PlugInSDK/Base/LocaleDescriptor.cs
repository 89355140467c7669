namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base
{
    /// <summary>
    /// A locale that the server offers, with the name it is shown by ("English (United States)").
    /// </summary>
    public class LocaleDescriptor : Locale
    {
        public string DisplayName { get; set; }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
