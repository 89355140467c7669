/*
 * Lets an options grid show fields that are known only at run time by supplying one property per
 * field through ICustomTypeDescriptor instead of reflection. The descriptors are built once in the
 * constructor, each given its field and the shared PropertySet, so later changes to the field
 * collection are not seen. All other descriptor queries fall back to TypeDescriptor's default
 * answers for this class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Elvizo.IXNEDEX.Options.OptionsView
{
    /// <summary>
    /// The object an options grid edits: one property per field, holding its value in a property set.
    /// </summary>
    public class Options : ICustomTypeDescriptor
    {
        private readonly List<OptionDescriptor> descriptors = new List<OptionDescriptor>();

        public Options(FieldDefinitionCollection fields, PropertySet values)
        {
            foreach (FieldDefinition field in fields)
            {
                descriptors.Add(new OptionDescriptor(field, values));
            }
        }

        /// <summary>
        /// The option properties, in field order.
        /// </summary>
        public OptionDescriptor[] OptionDescriptor
        {
            // A new array is returned on each call, so callers cannot change the held list through
            // it.
            get { return descriptors.ToArray(); }
        }

        #region ICustomTypeDescriptor Members

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored: every option is returned whatever attributes are
            // asked for.
            return GetProperties();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return new PropertyDescriptorCollection(descriptors.ToArray());
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every property belongs to this object itself, and there are no nested owners.
            return this;
        }

        public AttributeCollection GetAttributes()
        {
            // Passing true makes TypeDescriptor skip this class's own ICustomTypeDescriptor, which
            // would otherwise call back into these methods without end.
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return null;
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        #endregion
    }
}
