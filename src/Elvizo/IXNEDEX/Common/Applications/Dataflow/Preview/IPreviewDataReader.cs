using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflow.Preview
{
    /// <summary>Reads the columns and first records of the data source that its configuration names.</summary>
    public interface IPreviewDataReader
    {
        DataSourceReaderConfiguration DataSource { get; set; }

        /// <summary>Adds the data source's columns and records to the data.</summary>
        void Read(PreviewData data);

        /// <summary>Detects the data type of each field of the data source.</summary>
        void GetDataTypes(PreviewData data);
    }
}
