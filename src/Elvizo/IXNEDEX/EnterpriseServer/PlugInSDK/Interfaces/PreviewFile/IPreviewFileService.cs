using System.Collections.Generic;
using System.Linq;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile
{
    /// <summary>Reads sample records of a file on the server, and detects the data types of its fields.</summary>
    public interface IPreviewFileService
    {
        /// <summary>The first records of the file that the configuration's Url names, split as the configuration says.</summary>
        PreviewResponse PreviewFile(StreamDataSourceReaderConfiguration config);

        /// <summary>The data type of each field of the file, detected from its values.</summary>
        FieldsDataTypeResponse DetectType(StreamDataSourceReaderConfiguration config);
    }

    /// <summary>The records that a file preview read.</summary>
    public class PreviewResponse
    {
        public PreviewRecord[] Records { get; set; }
    }

    /// <summary>A record of a preview: its values in field order.</summary>
    public class PreviewRecord
    {
        public PreviewRecord(IEnumerable<string> values)
        {
            Values = values == null ? new string[0] : values.ToArray();
        }

        public string[] Values { get; private set; }
    }

    /// <summary>The detected data type of each field (string, integer, double, boolean, date), in field order.</summary>
    public class FieldsDataTypeResponse
    {
        public string[] fieldDataType;
    }
}
