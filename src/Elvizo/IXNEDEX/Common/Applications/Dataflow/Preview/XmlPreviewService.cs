using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflow.Preview
{
    /// <summary>
    /// Reads the first records of an XML file on the server through the plug-in context's file
    /// preview service: the elements at the configuration's first path, a value per field.
    /// </summary>
    public class XmlPreviewService
    {
        public IPlugInContext PluginContext { get; set; }

        /// <summary>Adds the records of the XML file that the file URL names; an empty schema URL means no schema.</summary>
        public void ReadRecords(PreviewData data, XMLStreamDataSourceReaderConfiguration config, string fileUrl, string schemaUrl)
        {
            config.Url = fileUrl;
            config.XSDUrl = schemaUrl;
            foreach (PreviewRecord record in PreviewFileServices.Get(this.PluginContext).PreviewFile(config).Records)
            {
                data.PreviewRecords.Add(record);
            }
        }
    }
}
