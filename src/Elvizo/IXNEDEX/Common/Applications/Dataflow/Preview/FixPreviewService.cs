using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflow.Preview
{
    /// <summary>
    /// Reads the first records of a fixed-width or line-sequential file on the server through the
    /// plug-in context's file preview service.
    /// </summary>
    public class FixPreviewService
    {
        public IPlugInContext PluginContext { get; set; }

        /// <summary>Adds the records of the fixed-width file that the URL names (split by record length).</summary>
        public void LoadFixedWidthRecords(FWStreamDataSourceReaderConfiguration config, PreviewRecords records, string url)
        {
            this.Load(config, records, url);
        }

        /// <summary>Adds the records of the line-sequential file that the URL names (one record a line).</summary>
        public void LoadLSRecords(LSStreamDataSourceReaderConfiguration config, PreviewRecords records, string url)
        {
            this.Load(config, records, url);
        }

        private void Load(StreamDataSourceReaderConfiguration config, PreviewRecords records, string url)
        {
            config.Url = url;
            foreach (PreviewRecord record in PreviewFileServices.Get(this.PluginContext).PreviewFile(config).Records)
            {
                records.Add(record);
            }
        }
    }
}
