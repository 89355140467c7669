using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base
{
    /// <summary>A field type of a record: named fields, each of its own type.</summary>
    public class SchemaFieldType : FieldType
    {
        public IField[] Fields { get; set; }
    }
}
