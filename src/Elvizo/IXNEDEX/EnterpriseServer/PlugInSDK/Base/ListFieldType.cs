using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base
{
    /// <summary>A field type of a list of values of its item type.</summary>
    public class ListFieldType : FieldType
    {
        public IFieldType Item { get; set; }
    }
}
