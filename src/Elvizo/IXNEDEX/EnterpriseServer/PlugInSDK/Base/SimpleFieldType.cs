using System;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base
{
    /// <summary>A field type of one value, such as "string" or "integer".</summary>
    public class SimpleFieldType : FieldType
    {
        public SimpleFieldType()
        {
        }

        public SimpleFieldType(string name)
        {
            Name = name;
        }

        /// <summary>The name of the field type of values of a .NET type: "boolean", "double", "float", "integer", "long", or "string" for any other.</summary>
        public static string GetNameFor(Type type)
        {
            if (type == typeof(bool))
            {
                return "boolean";
            }
            if (type == typeof(double))
            {
                return "double";
            }
            if (type == typeof(float))
            {
                return "float";
            }
            if (type == typeof(int))
            {
                return "integer";
            }
            return type == typeof(long) ? "long" : "string";
        }
    }
}
