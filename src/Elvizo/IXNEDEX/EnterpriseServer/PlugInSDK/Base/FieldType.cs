using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base
{
    /// <summary>The type of a field: a simple type, a list or a schema (a record of fields).</summary>
    public abstract class FieldType : IFieldType
    {
        public string Name { get; set; }
    }
}
