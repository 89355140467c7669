namespace Elvizo.IXNEDEX.WebServiceProxies.FileServerRuntime
{
    /// <summary>What every data source configuration of the file server runtime has: its fields.</summary>
    public class DataSourceConfiguration
    {
        public DataSourceConfigurationFields fields;
    }

    /// <summary>The fields of a configuration: <see cref="Field"/>, <see cref="FWField"/> or <see cref="xmlField"/> items.</summary>
    public class DataSourceConfigurationFields
    {
        public object[] Items;
    }

    /// <summary>A configuration that reads a data source: from which record, how many, sorted how.</summary>
    public class DataSourceReaderConfiguration : DataSourceConfiguration
    {
        public int firstRecord;

        public int maxRows;

        public SortColumn[] sortColumns;
    }

    /// <summary>A reader of a file: the URL that names it and how its text is read.</summary>
    public class StreamDataSourceReaderConfiguration : DataSourceReaderConfiguration
    {
        public string url;

        public string encoding;

        public bool overrideDefaultSortConfiguration;

        public bool strictlyEnforceColumnCount;

        public StreamDataSourceReaderConfigurationEntry[] trimFields;

        public int externalCacheSize;

        public int internalCacheSize;

        public bool useCompressedStream;
    }

    /// <summary>A reader of delimited records; separators as hex codes of their characters.</summary>
    public class CSVStreamDataSourceReaderConfiguration : StreamDataSourceReaderConfiguration
    {
        public string delimiterAsHex;

        public string lineSeparatorAsHex;

        public string textQualifierAsHex;

        public bool skipFirstRow;
    }

    /// <summary>A reader of line-sequential records: one record a line, fields by position.</summary>
    public class LSStreamDataSourceReaderConfiguration : StreamDataSourceReaderConfiguration
    {
        public string lineSeparatorAsHex;

        public int recordLength;

        public bool skipFirstRow;
    }

    /// <summary>A reader of fixed-width records, split by record length alone.</summary>
    public class FWStreamDataSourceReaderConfiguration : StreamDataSourceReaderConfiguration
    {
        public int recordLength;

        public bool skipFirstRow;
    }

    /// <summary>A reader of XML records: the repeating element to preview, and the schema.</summary>
    public class XMLDataSourceReaderConfiguration : StreamDataSourceReaderConfiguration
    {
        public bool preview;

        public bool validate;

        public string schemaUrl;

        public string schemaEncoding;

        public string previewFieldXPath;
    }

    /// <summary>A field: its name and type name.</summary>
    public class Field
    {
        public string name;

        public string type;
    }

    /// <summary>A field of fixed-width records: its start (from 1) and length.</summary>
    public class FWField : Field
    {
        public int startPosition;

        public int length;
    }

    /// <summary>A field of XML records: an element or (name starting with '@') an attribute.</summary>
    public class xmlField
    {
        public string name;

        public string sourceName;

        public bool include;

        public bool isAttribute;

        public FieldType Item;
    }

    /// <summary>The type of an XML field.</summary>
    public abstract class FieldType
    {
        public string name;
    }

    public class SimpleFieldType : FieldType
    {
    }

    public class ListFieldType : FieldType
    {
        public FieldType Item;
    }

    public class SchemaFieldType : FieldType
    {
        public SchemaFieldTypeFields fields;
    }

    public class SchemaFieldTypeFields
    {
        public xmlField[] Items;
    }

    public class SortColumn
    {
        public string name;

        public string order;

        public string type;

        public trimType trim;

        public bool trimSpecified;
    }

    public class StreamDataSourceReaderConfigurationEntry
    {
        public string key;

        public trimType value;

        public bool valueSpecified;
    }

    public enum trimType
    {
        none,
        all
    }

    /// <summary>The records that a preview read.</summary>
    public class PreviewResponse
    {
        public PreviewRecord[] records;
    }

    /// <summary>A record: its values in field order.</summary>
    public class PreviewRecord
    {
        public string[] values;
    }

    /// <summary>The detected type name of each field, in field order.</summary>
    public class FieldsDataTypeResponse
    {
        public string[] fieldsType;
    }
}
