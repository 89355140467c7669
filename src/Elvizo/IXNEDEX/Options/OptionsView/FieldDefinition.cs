using System;
using System.ComponentModel;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Options.OptionsView
{
    /// <summary>
    /// One option as the options grid shows it: its name, value type, default value and description.
    /// </summary>
    public class FieldDefinition
    {
        public FieldDefinition(Option option)
        {
            if (option == null)
            {
                throw new ArgumentNullException("option");
            }
            Name = option.name;
            Description = option.description;
            Type = ToType(option.type);
            DefaultValue = ToValue(option.defaultValue, Type);
        }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public Type Type { get; private set; }

        /// <summary>
        /// The default value, of <see cref="Type"/>; null when the option has none.
        /// </summary>
        public object DefaultValue { get; private set; }

        /// <summary>
        /// The given value as a value of the field's type; a string is converted, null stays null.
        /// </summary>
        public object ToValue(object value)
        {
            return ToValue(value, Type);
        }

        private static object ToValue(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            string text = value.ToString();
            if (text.Length == 0 && type != typeof(string))
            {
                return null;
            }
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }

        /// <summary>
        /// The value type named by the option's type; string for any other name.
        /// </summary>
        private static Type ToType(string typeName)
        {
            switch ((typeName ?? string.Empty).ToLowerInvariant())
            {
                case "boolean":
                case "bool":
                    return typeof(bool);
                case "integer":
                case "int":
                    return typeof(int);
                case "long":
                    return typeof(long);
                case "float":
                case "double":
                    return typeof(double);
                default:
                    return typeof(string);
            }
        }
    }
}
