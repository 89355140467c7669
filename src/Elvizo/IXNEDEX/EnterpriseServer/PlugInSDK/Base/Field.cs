using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base
{
    /// <summary>A field with its name, type and whether it is required.</summary>
    public class Field : IField
    {
        public Field(string name) : this(name, null)
        {
        }

        public Field(string name, IFieldType fieldType)
        {
            Name = name;
            FieldType = fieldType;
        }

        public Field(IField field) : this(field.Name, field.FieldType)
        {
            Required = field.Required;
        }

        public string Name { get; set; }

        public IFieldType FieldType { get; set; }

        public bool Required { get; set; }

        /// <summary>The name of the field's type; null without a type.</summary>
        public string Type
        {
            get { return FieldType == null ? null : FieldType.Name; }
        }
    }
}
