using System;
using System.ComponentModel;

namespace Elvizo.IXNEDEX.Options.OptionsView
{
    /// <summary>
    /// A grid property for one option; it reads and writes the option's value in a property set,
    /// whatever component it is given.
    /// </summary>
    public class OptionDescriptor : PropertyDescriptor
    {
        private readonly FieldDefinition fieldDefinition;
        private readonly PropertySet values;

        public OptionDescriptor(FieldDefinition fieldDefinition, PropertySet values)
            : base(fieldDefinition.Name, new Attribute[] { new DescriptionAttribute(fieldDefinition.Description ?? string.Empty) })
        {
            this.fieldDefinition = fieldDefinition;
            this.values = values;
        }

        public override Type ComponentType
        {
            get { return typeof(Options); }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type PropertyType
        {
            get { return fieldDefinition.Type; }
        }

        /// <summary>
        /// The set's value for this option, or the option's default when the set has none.
        /// </summary>
        public override object GetValue(object component)
        {
            object value = fieldDefinition.ToValue(values[Name]);
            return value ?? fieldDefinition.DefaultValue;
        }

        public override void SetValue(object component, object value)
        {
            values[Name] = value;
            OnValueChanged(component, EventArgs.Empty);
        }

        public override bool CanResetValue(object component)
        {
            return values.ContainsKey(Name);
        }

        public override void ResetValue(object component)
        {
            values.Remove(Name);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return !Equals(GetValue(component), fieldDefinition.DefaultValue);
        }
    }
}
