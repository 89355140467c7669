using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base
{
    /// <summary>A field type of one value, such as "string" or "integer".</summary>
    public class SimpleFieldType : IFieldType
    {
        public SimpleFieldType()
        {
        }

        public SimpleFieldType(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
