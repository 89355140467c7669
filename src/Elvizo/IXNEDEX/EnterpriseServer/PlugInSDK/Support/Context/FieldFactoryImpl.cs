using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.ESDCommonUI;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context
{
    /// <summary>
    /// A factory for creation of meta-data types.
    /// </summary>
    public class FieldFactoryImpl : IFieldFactory
    {
        /// <summary>
        /// Separator joined between a parent path and each child field name, so a field Orders
        /// holding a record with field Id gets the key "Orders/Id".
        /// </summary>
        const string PATH_SEPARATOR = "/";

        #region Serialization Element Names


        /// <summary>
        /// These element names form the XML format written by SerializeField and read by
        /// DeserializeField; renaming any of them stops older serialized fields from loading.
        /// </summary>
        public const String FIELD = "field";
        public const String FIELDS = "fields";
        public const String NAME = "name";
        public const String TYPE = "type";
        public const String REQUIRED = "required";
        public const String SIMPLE_FIELD_TYPE = "simpleFieldType";
        public const String LIST_FIELD_TYPE = "listFieldType";
        public const String SCHEMA_FIELD_TYPE = "schemaFieldType";

        #endregion

        /// <summary>
        /// Creates a new instance of a Field.
        /// </summary>
        /// <param name="name">The name of the field.</param>
        /// <param name="type">The type of the field.</param>
        /// <returns>A implementation of a field.</returns>
        public IField CreateField(string name, string type)
        {
            // The type string is passed through unchecked, so any name becomes a simple field
            // type.
            return new Field(name, new SimpleFieldType(type));
        }

        /// <summary>
        /// Creates a new instance of a Field.
        /// </summary>
        /// <param name="field">The field to copy.</param>
        /// <returns>A implementation of a field.</returns>
        public IField CreateField(IField field)
        {
            return new Field(field);
        }

        /// <summary>Creates a new instace of a string field.</summary>
        /// <param name="name">The name of the field.</param>
        /// <returns>An implementation of a field.</returns>
        public IField CreateString(string name)
        {
            return CreateField(name, "string");
        }

        /// <summary>Creates a new instace of a integer field.</summary>
        /// <param name="name">The name of the field.</param>
        /// <returns>An implementation of a field.</returns>
        public IField CreateInteger(string name)
        {
            return CreateField(name, "integer");
        }

        /// <summary>Creates a new instace of a float field.</summary>
        /// <param name="name">The name of the field.</param>
        /// <returns>An implementation of a field.</returns>
        public IField CreateFloat(string name)
        {
            return CreateField(name, "float");
        }

        /// <summary>Creates a new instace of a double field.</summary>
        /// <param name="name">The name of the field.</param>
        /// <returns>An implementation of a field.</returns>
        public IField CreateDouble(string name)
        {
            return CreateField(name, "double");
        }

        /// <summary>Creates a new instace of a decimal field.</summary>
        /// <param name="name">The name of the field.</param>
        /// <returns>An implementation of a field.</returns>
        public IField CreateBigDecimal(string name)
        {
            return CreateField(name, "bigdecimal");
        }

        /// <summary>Creates a new instace of a long field.</summary>
        /// <param name="name">The name of the field.</param>
        /// <returns>An implementation of a field.</returns>
        public IField CreateLong(string name)
        {
            return CreateField(name, "long");
        }

        /// <summary>Creates a new instace of a boolean field.</summary>
        /// <param name="name">.The name of the field.</param>
        /// <returns>An implementation of a field.</returns>
        public IField CreateBoolean(string name)
        {
            return CreateField(name, "boolean");
        }

        /// <summary>Creates a new instace of a date field.</summary>
        /// <param name="name">The name of the field.</param>
        /// <returns>An implementation of a field.</returns>
        public IField CreateDate(string name)
        {
            return CreateField(name, "date");
        }

        /// <summary>Creates a new instace of a time field.</summary>
        /// <param name="name">The name of the field.</param>
        /// <returns>An implementation of a field.</returns>
        public IField CreateTime(string name)
        {
            return CreateField(name, "time");
        }

        /// <summary>Creates a new instace of a datetime field.</summary>
        /// <param name="name">The name of the field.</param>
        /// <returns>An implementation of a field.</returns>
        public IField CreateDateTime(string name)
        {
            return CreateField(name, "datetime");
        }
        
        /// <summary>
        /// Creates a field path dictionary from the passed in field.
        /// Returns a dictionary with a path as a key to each field path. Nested fields will
        /// have a full path from the entire tree structure. Meaning, if a field has a String
        /// SubField1 in a schema, the path will be { Field/Field, Field/SubField1 }.
        /// </summary>
        /// <param name="field">A field to make a dictionary from.</param>
        /// <returns>An implementation of IFieldPathInfo.</returns>
        public Dictionary<string, IFieldPathInfo> CreateFieldPathDictionary(IField field)
        {
            // A single top-level field produces its own path first, followed by one entry per
            // nested field beneath it.
            Dictionary<string, IFieldPathInfo> fieldPaths = new Dictionary<string, IFieldPathInfo>();
            GetFieldPaths(fieldPaths, field);
            return fieldPaths;
        }

        /// <summary>
        /// Creates a field path dictionary from the passed in field list.
        /// Returns a dictionary with a path as a key to each field path. Nested fields will
        /// have a full path from the entire tree structure. Meaning, if a field has a String
        /// SubField1 in a schema, the path will be { Field/Field, Field/SubField1 }.
        /// </summary>
        /// <param name="fields">A list of fields to make a dictionary from.</param>
        /// <returns>An implementation of IFieldPathInfo.</returns>
        public Dictionary<string, IFieldPathInfo> CreateFieldPathDictionary(List<IField> fields)
        {
            // Every field in the list shares one dictionary, so when two top-level fields yield
            // the same path, the first one added keeps the entry.
            Dictionary<string, IFieldPathInfo> fieldPaths = new Dictionary<string, IFieldPathInfo>();
            foreach (IField field in fields)
            {
                GetFieldPaths(fieldPaths, field);
            }
            return fieldPaths;
        }

        /// <summary>
        /// Deserializes a field from the given XML.
        /// </summary>
        /// <param name="xml">A string of XML.</param>
        /// <returns>A field from the given XML.</returns>
        public IField DeserializeField(string xml)
        {
            IField field = null;

            // Load and parse the XElements
            XDocument doc = XDocument.Parse(xml);

            // Get the first "Field" element
            // ASSUMPTION: Only one Field string per serialized Field
            XElement fieldElement = doc.Element(FIELD);
            // When the root element is not named "field", null is returned rather than an
            // exception being thrown.
            if (fieldElement != null)
            {
                // This overload reads the "required" element the same way as the XElement
                // overload; a missing element leaves the default Required value of Field.
                XElement nameElement = fieldElement.Element(NAME);
                if (nameElement == null)
                {
                    // A field element without a name child is rejected here.
                    throw new ArgumentNullException();
                }

                // Deserialize the child FieldType of the Field
                IFieldType fieldType = DeserializeFieldType(fieldElement);

                // Return a new Field with the given name and the deserialized FieldType
                field = new Field(nameElement.Value, fieldType);

                XElement requiredElement = fieldElement.Element(REQUIRED);
                if (requiredElement != null)
                {
                    field.Required = Convert.ToBoolean(requiredElement.Value);
                }
            }
            return field;
        }

        /// <summary>
        /// Serializes a field into XML and returns the serialized field.
        /// </summary>
        /// <param name="field">FIeld to serialize.</param>
        /// <returns>A string of serialized XML.</returns>
        public string SerializeField(IField field)
        {
            // Try to cast to a PlugInSDK Field, otherwise create one
            Field plugInField = (field as Field) ?? CreateField(field) as Field;

            // Wrap the element in a document
            XDocument document = new XDocument(SerializeFieldInternal(plugInField));
            // The writer is never flushed or closed before the builder is read, so the returned
            // string depends on what XmlTextWriter has already pushed into the StringWriter.
            XmlTextWriter tw;

            // Write out our document to a string
            StringBuilder sb = new StringBuilder();
            tw = new XmlTextWriter(new StringWriter(sb));
            // Only the root element is written, so no XML declaration precedes it.
            document.FirstNode.WriteTo(tw);

            // Return the serialized string
            return sb.ToString();
        }

        /// <summary>
        /// Creates and returns a field schema path control.
        /// </summary>
        /// <returns>An field schema path control.</returns>
        public IFieldSchemaPathControl CreateFieldSchemaPathControl()
        {
            return (IFieldSchemaPathControl)(new FieldSchemaPathControl());
        }

        private void GetFieldPaths(Dictionary<string, IFieldPathInfo> fieldPaths, IField field)
        {
            // The three type checks are independent, so a field whose type is none of Simple, List
            // or Schema adds no path.
            if (field.FieldType is SimpleFieldType)
            {
                GetPathsFromSimpleField(field, field, field.Name, fieldPaths);
            }

            ListFieldType listFieldType = field.FieldType as ListFieldType;
            if (listFieldType != null)
            {
                GetPathsFromListType(field, listFieldType, field.Name, fieldPaths);
            }

            SchemaFieldType schemaType = field.FieldType as SchemaFieldType;
            if (schemaType != null)
            {
                GetPathsFromSchemaType(field, schemaType, field.Name, fieldPaths);
            }
        }

        private void GetPathsFromSimpleField(IField rootField, IField subField, string path, Dictionary<string, IFieldPathInfo> fieldPaths)
        {
            AddField(rootField, subField, path, FieldTypeEnum.Primitive, fieldPaths);
        }

        /// <summary>
        /// The sub-field always has its name set from the last path segment and takes Required from
        /// the root field, not from the list's own field.
        /// </summary>
        private void GetPathsFromListType(IField rootField, ListFieldType fieldType, string path, Dictionary<string, IFieldPathInfo> fieldPaths)
        {
            IField subField = CreateSubField(path, rootField.Required, "ListFieldType", fieldType);
            // A list of lists gets one List entry here, and its inner item is not walked any
            // further.
            if (fieldType.Item is ListFieldType)
            {
                AddField(rootField, subField, path, FieldTypeEnum.List, fieldPaths);
            }

            SchemaFieldType listSchemaType = fieldType.Item as SchemaFieldType;
            if (listSchemaType != null)
            {
                // The list's own path is stored as SchemaList before the record fields are walked,
                // so the record's Schema entry at the same path is skipped by AddField and
                // children appear as "List/Child".
                AddField(rootField, subField, path, FieldTypeEnum.SchemaList, fieldPaths);
                // Send the root level name as a carry-through to discover the
                // [ListName]/[SchemaName] path
                GetPathsFromSchemaType(rootField, listSchemaType, path, fieldPaths);
            }

            if (fieldType.Item is SimpleFieldType)
            {
                // The List entry is added first; the following Primitive entry uses the same path,
                // so AddField drops it and the path keeps the type List.
                AddField(rootField, subField, path, FieldTypeEnum.List, fieldPaths);
                GetPathsFromSimpleField(rootField, subField, path, fieldPaths);
            }
        }

        private void GetPathsFromSchemaType(IField rootField, SchemaFieldType fieldType, string path, Dictionary<string, IFieldPathInfo> fieldPaths)
        {
            // The record's own entry takes the path passed in, which for a top-level record is
            // simply its name.
            IField subField = CreateSubField(path, rootField.Required, fieldType.Name, fieldType);
            AddField(rootField, subField, path, FieldTypeEnum.Schema, fieldPaths);

            foreach (IField field in fieldType.Fields)
            {
                GetPathsFromSchemaType(rootField, field, path, fieldPaths);
            }
        }

        /// <summary>
        /// Recursion over one member of a record: the member's name is appended to the path and the
        /// member is routed by its type.
        /// </summary>
        private void GetPathsFromSchemaType(IField rootField, IField field, string path, Dictionary<string, IFieldPathInfo> fieldPaths)
        {
            path = String.Format("{0}{1}{2}", path, PATH_SEPARATOR, field.Name);

            SimpleFieldType simpleType = field.FieldType as SimpleFieldType;
            if (simpleType != null)
            {
                // For simple members, a new field is built from the last path segment and the
                // simple type name, and Required is then copied over from the member.
                IField subField = CreateSubField(path, ((SimpleFieldType)simpleType).Name);
                subField.Required = field.Required;
                GetPathsFromSimpleField(rootField, subField, path, fieldPaths);
            }

            ListFieldType listType = field.FieldType as ListFieldType;
            if (listType != null)
            {
                // A list of simple values is handled inline so the List entry is recorded before
                // the Primitive one, which makes the path keep the List type.
                if (listType.Item is SimpleFieldType)
                {
                    IField subField = CreateSubField(path, field.Required, "ListFieldType", listType);
                    AddField(rootField, subField, path, FieldTypeEnum.List, fieldPaths);
                    GetPathsFromSimpleField(rootField, subField, path, fieldPaths);
                }
                else
                {
                    GetPathsFromListType(rootField, listType, path, fieldPaths);
                }
            }

            SchemaFieldType schemaType = field.FieldType as SchemaFieldType;
            if (schemaType != null)
            {
                GetPathsFromSchemaType(rootField, schemaType, path, fieldPaths);
            }
        }

        private void AddField(IField rootField, IField subField, string path, FieldTypeEnum type, Dictionary<string, IFieldPathInfo> fieldPaths)
        {
            // First insert wins; later entries for an existing path are ignored silently rather
            // than throwing.
            if (!fieldPaths.ContainsKey(path))
            {
                fieldPaths.Add(path, new FieldPathInfoImpl(path, type, subField, rootField));
            }
        }

        private IField CreateSubField(string path, string type)
        {
            // Since a path has multiple directories separated by '/' characters,
            // pull the last element, which is the field's name.
            string fieldName = path;
            if (path.Contains(PATH_SEPARATOR))
            {
                // LastIndexOf always returns less than Length, so this test always holds; for
                // "A/B/C" the resulting name is "C".
                if ((path.LastIndexOf(PATH_SEPARATOR)) < path.Length)
                {
                    fieldName = path.Substring(path.LastIndexOf(PATH_SEPARATOR) + 1);
                }
            }

            return CreateField(fieldName, type);
        }

        private IField CreateSubField(string path, bool required, string type, IFieldType fieldType)
        {
            // Since a path has multiple directories separated by '/' characters,
            // pull the last element, which is the field's name.
            string fieldName = path;
            if (path.Contains(PATH_SEPARATOR))
            {
                if ((path.LastIndexOf(PATH_SEPARATOR)) < path.Length)
                {
                    fieldName = path.Substring(path.LastIndexOf(PATH_SEPARATOR) + 1);
                }
            }

            // Create a field with the name and the given field type
            Field field = new Field(fieldName, fieldType);
            field.Required = required;

            return (IField)field;
        }

        private XElement SerializeFieldInternal(IField field)
        {
            return SerializePlugInField(field);
        }

        #region Private Serialization Methods

        private XElement SerializePlugInField(IField field)
        {
            // The child order is name, type, required and then the type element; DeserializeField
            // looks children up by element name, so order matters only to readers of the text.
            return new XElement(FIELD,
                new XElement(NAME, field.Name),
                new XElement(TYPE, field.Type),
                new XElement(REQUIRED, field.Required),
                SerializeFieldType(field.FieldType)
                );
        }

        /// <summary>
        /// Serializes multiple fields into XML and returns the serialized fields.
        /// </summary>
        /// <returns>An XML element with the serialized fields.</returns>
        public XElement SerializeFields(IField[] fields)
        {
            // Fields are serialized in array order, and a null array throws when Select is called.
            return new System.Xml.Linq.XElement(FIELDS,
                fields.Select(field => SerializeFieldInternal(field)));
        }

        /// <summary>
        /// Serializes a field type.
        /// </summary>
        /// <param name="type">An instance of field type.</param>
        /// <returns>An XML representation of the given simple field type.</returns>
        public XElement SerializeFieldType(IFieldType type)
        {
            XElement element = null;

            // If several type casts matched, the last one would win; a type of any other kind
            // yields null, and the field is then written with no type element.
            SimpleFieldType simpleType = type as SimpleFieldType;
            if (simpleType != null)
            {
                element = SerializeSimpleFieldType(simpleType);
            }

            ListFieldType listType = type as ListFieldType;
            if (listType != null)
            {
                element = SerializeListFieldType(listType);
            }

            SchemaFieldType schemaType = type as SchemaFieldType;
            if (schemaType != null)
            {
                element = SerializeSchemaFieldType(schemaType);
            }

            return element;
        }

        /// <summary>
        /// Serializes a simple field type.
        /// </summary>
        /// <param name="type">An instance of simple field type.</param>
        /// <returns>An XML representation of the given simple field type.</returns>
        public XElement SerializeSimpleFieldType(SimpleFieldType type)
        {
            // For a simple type only its name is kept.
            XElement element = new XElement(SIMPLE_FIELD_TYPE,
                    new XElement(NAME, type.Name)
                );

            return element;
        }

        /// <summary>
        /// Serializes a list field type.
        /// </summary>
        /// <param name="type">An instance of list field type.</param>
        /// <returns>An XML representation of the given list field type.</returns>
        public XElement SerializeListFieldType(ListFieldType type)
        {
            XElement element = new XElement(LIST_FIELD_TYPE, 
                    new XElement(NAME, type.Name),
                    SerializeFieldType(type.Item)
                );

            return element;
        }

        /// <summary>
        ///     Serializes a schema field type.
        /// </summary>
        /// <param name="type">An instance of schema field type.</param>
        /// <returns>An XML representation of the given schema field type.</returns>
        public XElement SerializeSchemaFieldType(SchemaFieldType type)
        {
            XElement element = new XElement(SCHEMA_FIELD_TYPE,
                new XElement(NAME, type.Name),
                SerializeFields(type.Fields)
            );

            return element;
        }

        /// <summary>
        /// Deserializes a <see cref="Field">field</see> from the given XML.
        /// </summary>
        /// <param name="element">An XElement with the serialized field.</param>
        /// <returns>A field from the given XML.</returns>
        public IField DeserializeField(XElement element)
        {
            // Get the first "Name" element
            // ASSUMPTION: Only one Name string per serialized Field
            XElement nameElement = element.Element(NAME);
            if (nameElement == null)
            {
                throw new ArgumentNullException();
            }
            
            // Create a new field from the name.
            IField field = new Field(nameElement.Value);

            // Get the required flag and set it if found.
            XElement requiredElement = element.Element(REQUIRED);
            if (requiredElement != null)
            {
                // Convert.ToBoolean accepts only "True" or "False" in any case, so other text
                // throws FormatException; a missing element leaves the default in place.
                field.Required = Convert.ToBoolean(requiredElement.Value);
            }

            // Get and set the field type.
            field.FieldType = (IFieldType)DeserializeFieldType(element);

            return field;
        }

        /// <summary>
        /// Deserializes a <see cref="IFieldType">field type</see> from the given XML.
        /// </summary>
        /// <param name="element">An XElement with the serialized field type.</param>
        /// <returns>A field type from the given XML.</returns>
        public FieldType DeserializeFieldType(XElement element)
        {
            FieldType type = null;
            // Only the first child of each kind is read; if several kinds appear, schema overrides
            // list, which overrides simple, and none gives null.
            XElement simpleFieldElement = element.Element(SIMPLE_FIELD_TYPE);

            if (simpleFieldElement != null)
            {
                type = DeserializeSimpleFieldType(simpleFieldElement);
            }

            XElement listFieldElement = element.Element(LIST_FIELD_TYPE);
            if (listFieldElement != null)
            {
                type = DeserializeListFieldType(listFieldElement);
            }

            XElement schemaFieldElement = element.Element(SCHEMA_FIELD_TYPE);
            if (schemaFieldElement != null)
            {
                type = DeserializeSchemaFieldType(schemaFieldElement);
            }

            return type;
        }

        /// <summary>
        /// Deserializes a simple field type from the given XML.
        /// </summary>
        /// <param name="element">An XElement with the serialized simple field type.</param>
        /// <returns>An Simple field type from the given XML.</returns>
        public SimpleFieldType DeserializeSimpleFieldType(XElement element)
        {
            // If the name child is missing this throws NullReferenceException, not the
            // ArgumentNullException used by the other readers.
            SimpleFieldType type = new SimpleFieldType(element.Element(NAME).Value);

            return type;
        }

        /// <summary>
        /// Deserializes a list field type from the given XML.
        /// </summary>
        /// <param name="element">An XElement with the serialized simple field type.</param>
        /// <returns>An list field type from the given XML.</returns>
        public ListFieldType DeserializeListFieldType(XElement element)
        {
            ListFieldType listFieldType = new ListFieldType();

            XElement nameElement = element.Element(NAME);
            if (nameElement == null)
            {
                throw new ArgumentNullException();
            }
            ((FieldType)listFieldType).Name = nameElement.Value;

            // The item type is found among this element's own children, which matches where
            // SerializeListFieldType places it.
            listFieldType.Item = (IFieldType)DeserializeFieldType(element);

            return listFieldType;
        }

        /// <summary>
        /// Deserializes a schema field type from the given XML.
        /// </summary>
        /// <param name="element">An XElement with the serialized simple field type.</param>
        /// <returns>An schema field type from the given XML.</returns>
        public SchemaFieldType DeserializeSchemaFieldType(XElement element)
        {
            SchemaFieldType schemaFieldType = new SchemaFieldType();

            XElement nameElement = element.Element(NAME);
            if (nameElement == null)
            {
                throw new ArgumentNullException();
            }
            ((FieldType)schemaFieldType).Name = nameElement.Value;

            // If the "fields" child is missing, null is passed in and DeserializeFields throws.
            schemaFieldType.Fields = DeserializeFields(element.Element(FIELDS));

            return schemaFieldType;
        }

        /// <summary>
        /// Deserializes a list of field from the given XML.
        /// </summary>
        /// <param name="element">An XElement with the serialized simple field type.</param>
        /// <returns>An array of Field from the given XML.</returns>
        public IField[] DeserializeFields(XElement element)
        {
            // Only direct "field" children are read, in document order; an empty "fields" element
            // gives an empty array.
            return element.Elements(FIELD).Select(f => DeserializeField(f)).ToArray();
        }

        #endregion
    }
}
