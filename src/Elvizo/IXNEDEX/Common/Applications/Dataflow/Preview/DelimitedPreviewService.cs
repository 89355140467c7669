using System.Linq;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflow.Preview
{
    /// <summary>
    /// Reads the first records of a delimited file on the server through the plug-in context's
    /// file preview service, and detects the data types of its fields.
    /// </summary>
    public class DelimitedPreviewService
    {
        public IPlugInContext PluginContext { get; set; }

        /// <summary>
        /// Adds the columns and records of the file that the URL names to the data. The columns
        /// are the configuration's fields; without fields, a file with a header row (SkipFirstRow)
        /// names them by that row, and they become the configuration's fields, else they are
        /// numbered.
        /// </summary>
        public void ReadRecords(PreviewData data, CSVStreamDataSourceReaderConfiguration config, string url)
        {
            IPreviewFileService service = PreviewFileServices.Get(this.PluginContext);
            config.Url = url;
            bool namesFromHeader = config.SkipFirstRow && (config.Fields == null || config.Fields.Length == 0);
            PreviewRecord[] records;
            if (namesFromHeader)
            {
                // The header is read as a record, then taken off.
                config.SkipFirstRow = false;
                try
                {
                    records = service.PreviewFile(config).Records;
                }
                finally
                {
                    config.SkipFirstRow = true;
                }
                if (records.Length > 0)
                {
                    config.Fields = records[0].Values.Select(name => new Field { Name = name, Type = "string" }).ToArray();
                    records = records.Skip(1).ToArray();
                }
            }
            else
            {
                records = service.PreviewFile(config).Records;
            }

            if (config.Fields != null && config.Fields.Length > 0)
            {
                for (int i = 0; i < config.Fields.Length; i++)
                {
                    data.PreviewColumns.Add(new PreviewDelimitedColumn(config.Fields[i].Name, i + 1));
                }
            }
            else
            {
                int count = records.Length == 0 ? 0 : records.Max(r => r.Values.Length);
                for (int i = 1; i <= count; i++)
                {
                    data.PreviewColumns.Add(new PreviewDelimitedColumn("Column " + i, i));
                }
            }
            foreach (PreviewRecord record in records)
            {
                data.PreviewRecords.Add(record);
            }
        }

        /// <summary>
        /// Sets the type of each of the configuration's fields to the type that the server detects
        /// from the values of the file that the URL names.
        /// </summary>
        public void GetRecordType(PreviewData data, CSVStreamDataSourceReaderConfiguration config, string url)
        {
            if (config == null)
            {
                return;
            }
            config.Url = url;
            string[] types = PreviewFileServices.Get(this.PluginContext).DetectType(config).fieldDataType ?? new string[0];
            Field[] fields = config.Fields ?? new Field[0];
            for (int i = 0; i < fields.Length && i < types.Length; i++)
            {
                fields[i].Type = types[i];
            }
        }
    }

    /// <summary>The file preview service of a plug-in context.</summary>
    internal static class PreviewFileServices
    {
        public static IPreviewFileService Get(IPlugInContext context)
        {
            IPreviewFileService service = context == null ? null : context.GetInterface<IPreviewFileService>();
            if (service == null)
            {
                throw new PreviewException("No file preview service is available to read the file.");
            }
            return service;
        }
    }
}
