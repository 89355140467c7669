using System;
using System.Collections.Generic;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context
{
    /// <summary>
    /// An implementation of <see cref="IFieldPathInfo">info</see> on a field path.
    /// </summary>
    public class FieldPathInfoImpl : IFieldPathInfo
    {
        #region Member Variables

        private string _path;
        private FieldTypeEnum _type;
        private IField _rootField;
        private IField _subField;

        #endregion

        /// <summary>
        /// Constructs an instance of <see cref="FieldPathInfoImpl">FieldPathInfoImpl</see>.
        /// </summary>
        /// <param name="path">The path as a string.</param>
        /// <param name="type">The type of field as a <see cref="FieldTypeEnum">FieldTypeEnum</see>.</param>
        /// <param name="rootField">The root field where the path leads to.</param>
        public FieldPathInfoImpl(string path, FieldTypeEnum type, IField rootField)
            : this(path, type, null, rootField)
        { 
        }

        /// <summary>
        /// Constructs an instance of <see cref="FieldPathInfoImpl">FieldPathInfoImpl</see>.
        /// </summary>
        /// <param name="path">The path as a string.</param>
        /// <param name="type">The type of field as a <see cref="FieldTypeEnum">FieldTypeEnum</see>.</param>
        /// <param name="primitiveField">The subfield as an <see cref="IField">IField</see>.</param>
        /// <param name="rootField">The root field where the path leads to.</param>
        public FieldPathInfoImpl(string path, FieldTypeEnum type, IField primitiveField, IField rootField)
        {
            // Stored as given, with nothing checked, so path, subField and rootField may be null.
            _path = path;
            _type = type;
            // FieldFactoryImpl always passes a sub-field, including for Primitive entries, where
            // it is a copy of the leaf field rather than null.
            _subField = primitiveField;
            // For nested paths the root field is always the top-level field the walk began at,
            // never the intermediate record or list.
            _rootField = rootField;
        }

        #region IFieldPathInfo Implementation

        /// <summary>
        /// Returns the path.
        /// </summary>
        public string Path
        {
            get { return _path; }
        }

        /// <summary>
        /// Gets the type of the current root field at the end of the path.
        /// </summary>
        public FieldTypeEnum Type
        {
            // When one path is reached several ways, this is the type of the first entry added,
            // for example List, not Primitive, for a list of simple values.
            get { return _type; }
        }

        /// <summary>
        /// Returns the root field.  The root field is the field that has a type that can be cast to one of the track-able entities:
        /// IGroupingField, IGroupingElementField and IFieldPath.
        /// Returns an instance of IField.
        /// <para>E.g., Given a field NAME, of type SCHEMA that has two fields F1 of type STRING and F2 of type LIST&lt;Integer&gt;.
        /// We will create an instance of <see cref="FieldPathInfoImpl"/> with,
        /// var fieldPathInfo = new FieldPathInfoImpl("NAME/F2", "FieldTypeEnum.List", integerField, rootField) </para>                
        /// The root field is <code>fieldPathInfo.RootField</code>.
        /// </summary>
        public IField RootField
        {
            get { return _rootField; }
        }

        /// <summary>
        /// If the subfield is null (value was not set during construction), we will indicate the field at the end of the path.
        /// <para>E.g., Given a field NAME, of type SCHEMA that has two fields F1 of type STRING and F2 of Type LIST&lt;Integer&gt;.
        /// If we will have two <see cref="FieldPathInfoImpl">FieldPathInfoImpl</see> 
        /// instances, fieldPath1 and fieldPath2 with path "NAME/F1", "NAME/F2" respectively.
        /// <code>fieldPath1.SubField == null</code> as the target field "NAME/F1/" is also the end of the field path.
        /// <code>fieldPath2.SubField == some field f of type Integer</code>, but <code>fieldPath2.Field</code> is the list field. </para>
        /// </summary>
        public IField SubField
        {
            get { return this._subField; }
        }

        #endregion
    }
}
