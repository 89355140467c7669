using System;
using System.Collections.Generic;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile
{
    /// <summary>The kind of data source that a reader configuration reads.</summary>
    public enum FileType
    {
        None,
        LineSequential,
        FixedWidth,
        Delimited,
        Database
    }

    /// <summary>How the values of a field are trimmed.</summary>
    public enum TrimType
    {
        none,
        all
    }

    /// <summary>A field of a data source: its name and its type name ("string", "integer", …).</summary>
    [Serializable]
    public class Field
    {
        public string Name { get; set; }

        public string Type { get; set; }
    }

    /// <summary>A field of fixed-width records: where it starts and how many characters it takes.</summary>
    [Serializable]
    public class FWField : Field
    {
        public int StartPosition { get; set; }

        public int Length { get; set; }
    }

    /// <summary>A field of XML records.</summary>
    [Serializable]
    public class XMLField : Field
    {
    }

    /// <summary>A column that the records are sorted by.</summary>
    [Serializable]
    public class SortColumn
    {
        public string Name { get; set; }

        /// <summary>"ascending" or "descending".</summary>
        public string Order { get; set; }

        public string Type { get; set; }

        public bool TrimSpecified { get; set; }

        public TrimType Trim { get; set; }
    }

    /// <summary>How a stream reader sorts: its caches and whether it compresses what it spills.</summary>
    [Serializable]
    public class SortConfiguration
    {
        public int ExternalCacheSize { get; set; }

        public int InternalCacheSize { get; set; }

        public bool UseCompressedStream { get; set; }
    }

    /// <summary>The trimming of one field of a stream reader, by field name.</summary>
    [Serializable]
    public class StreamDataSourceReaderConfigurationEntry
    {
        public string Key { get; set; }

        public bool ValueSpecified { get; set; }

        public TrimType Value { get; set; }
    }

    /// <summary>What every data source configuration has: its fields.</summary>
    [Serializable]
    public class DataSourceConfiguration
    {
        public Field[] Fields { get; set; }
    }

    /// <summary>A configuration that reads a data source: from which record, how many, sorted how.</summary>
    [Serializable]
    public class DataSourceReaderConfiguration : DataSourceConfiguration
    {
        public int FirstRecord { get; set; }

        public int MaxRows { get; set; }

        public ICollection<SortColumn> SortColumns { get; set; }
    }

    /// <summary>A reader of a file: where the file is and how its text is read.</summary>
    [Serializable]
    public class StreamDataSourceReaderConfiguration : DataSourceReaderConfiguration
    {
        /// <summary>The path of the file on its host.</summary>
        public string Path { get; set; }

        /// <summary>The host (file server) that holds the file.</summary>
        public string Host { get; set; }

        public string Url { get; set; }

        public string Encoding { get; set; }

        public bool OverrideDefaultSortConfiguration { get; set; }

        public bool StrictlyEnforceColumnCount { get; set; }

        public ICollection<StreamDataSourceReaderConfigurationEntry> TrimFields { get; set; }

        public SortConfiguration SortConfiguration { get; set; }
    }

    /// <summary>A reader of delimited records; separators are given as hex codes.</summary>
    [Serializable]
    public class CSVStreamDataSourceReaderConfiguration : StreamDataSourceReaderConfiguration
    {
        public string DelimiterAsHex { get; set; }

        public string LineSeparatorAsHex { get; set; }

        public string TextQualifierAsHex { get; set; }

        public bool SkipFirstRow { get; set; }
    }

    /// <summary>A reader of line-sequential records (fixed-width fields, one record a line).</summary>
    [Serializable]
    public class LSStreamDataSourceReaderConfiguration : StreamDataSourceReaderConfiguration
    {
        public string LineSeparatorAsHex { get; set; }

        public int RecordLength { get; set; }

        public bool SkipFirstRow { get; set; }
    }

    /// <summary>A reader of fixed-width records, split by record length alone.</summary>
    [Serializable]
    public class FWStreamDataSourceReaderConfiguration : StreamDataSourceReaderConfiguration
    {
        public int RecordLength { get; set; }

        public bool SkipFirstRow { get; set; }
    }

    /// <summary>A reader of XML records, with the schema (XSD) that describes them.</summary>
    [Serializable]
    public class XMLStreamDataSourceReaderConfiguration : StreamDataSourceReaderConfiguration
    {
        public string XSDPath { get; set; }

        public string XSDProtocol { get; set; }

        public string XSDHost { get; set; }

        public string XSDUrl { get; set; }

        public string XSDEncoding { get; set; }

        /// <summary>The paths of the repeating elements to read; the first is previewed.</summary>
        public string[] XPaths { get; set; }

        /// <summary>The fields of the records as field trees.</summary>
        public IList<IField> XmlFields { get; set; }
    }
}
