using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using log4net;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Data
{
    /// <summary>Reads the result file that an inspection run left on the server's side.</summary>
    public class InspectionDataController
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(InspectionDataController));
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(dataflow_data));

        /// <summary>The run's records; null when the file is missing or can't be read.</summary>
        public dataflow_data GetInspectionData(string previewPath)
        {
            try
            {
                using (Stream stream = File.OpenRead(previewPath))
                {
                    return (dataflow_data)serializer.Deserialize(stream);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is InvalidOperationException || ex is XmlException)
            {
                log.Error("The inspection result " + previewPath + " can't be read.", ex);
                return null;
            }
        }
    }
}
