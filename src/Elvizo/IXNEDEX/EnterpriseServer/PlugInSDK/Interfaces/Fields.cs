using System.Collections.Generic;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces
{
    /// <summary>Makes fields of the field types, writes them as XML and reads them back, and lists their paths.</summary>
    public interface IFieldFactory
    {
        IField CreateField(string name, string type);

        IField CreateField(IField field);

        IField CreateString(string name);

        IField CreateInteger(string name);

        IField CreateFloat(string name);

        IField CreateDouble(string name);

        IField CreateBigDecimal(string name);

        IField CreateLong(string name);

        IField CreateBoolean(string name);

        IField CreateDate(string name);

        IField CreateTime(string name);

        IField CreateDateTime(string name);

        /// <summary>Every path in the field's tree ("Field/SubField"), with what is at its end.</summary>
        Dictionary<string, IFieldPathInfo> CreateFieldPathDictionary(IField field);

        /// <summary>Every path in the trees of the fields ("Field/SubField"), with what is at its end.</summary>
        Dictionary<string, IFieldPathInfo> CreateFieldPathDictionary(List<IField> fields);

        IField DeserializeField(string xml);

        string SerializeField(IField field);

        /// <summary>A control that shows fields as a tree and lets the user pick a field path.</summary>
        IFieldSchemaPathControl CreateFieldSchemaPathControl();
    }

    /// <summary>What kind of field is at the end of a field path.</summary>
    public enum FieldTypeEnum
    {
        Primitive,
        List,
        Schema,
        SchemaList
    }

    /// <summary>A path in a field's tree: the path, the kind of field at its end, the top field and the field at its end.</summary>
    public interface IFieldPathInfo
    {
        string Path { get; }

        FieldTypeEnum Type { get; }

        IField RootField { get; }

        IField SubField { get; }
    }

    /// <summary>
    /// A control that shows fields as a tree and gives the path ("A/B/C") of the one the user
    /// picks, turning the OK button of its dialog on only for a path that may be picked.
    /// </summary>
    public interface IFieldSchemaPathControl
    {
        void Initialize();

        void Add(List<IField> fields);

        void Add(IField field);

        /// <summary>The paths that may be picked (shown in bold); empty for any.</summary>
        List<string> SelectableFieldPaths { set; }

        string SelectedFieldPath { get; set; }

        /// <summary>The dialog whose OK button the control turns on and off.</summary>
        ICommonEditorDialog Dialog { set; }
    }
}
