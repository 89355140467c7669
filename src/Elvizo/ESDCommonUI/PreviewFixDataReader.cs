/*
 * Previews fixed-width and line-sequential files. Setting DataSource keeps only a stream
 * configuration and records its FileType through MetadataFileType. Read then resolves a URL for
 * the file the same way the other stream readers do: a local file gets an esclient: identifier,
 * and a remote one gets an esfile URL after a browse-read permission check. FixPreviewService then
 * fills the preview records for the matching type, and columns are built from the configuration's
 * FWField definitions. DataSource must be set before Read, since FileType is assigned nowhere
 * else.
 */
using System;
using Elvizo.IXNEDEX.Common.Applications.Dataflow.Preview;
using Elvizo.IXNEDEX.Common.Applications.FileProcessor;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;
using Elvizo.IXNEDEX.SAL;
using System.IO;
using log4net;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Services;
using Elvizo.IXNEDEX.SAL.Services;

namespace Elvizo.ESDCommonUI
{
    /// <summary>
    /// Class that defines the behavior retrieving records from a Fix stream.
    /// </summary>
    /// <seealso cref="StreamDataSourceReaderConfiguration"/>
    /// <seealso cref="PreviewDataReader"/>
    public class PreviewFixDataReader : PreviewDataReader
    {
        #region Variables (3)

        /// <summary>
        /// Assigned only by the DataSource setter; the base constructor's default configuration
        /// never passes through it, so the field keeps its default value until DataSource is set.
        /// </summary>
        private FileType FileType;
        private readonly bool IsFileLocal;
        private string FileUrl;
        private readonly IPlugInContext PluginContext;
        private static readonly ILog Log = LogManager.GetLogger(typeof(PreviewFixDataReader));

        #endregion Variables

        #region Constructors (1)

        /// <summary>
        /// Default constructor of the PreviewFixDataReader
        /// </summary>
        public PreviewFixDataReader(bool isFileLocal, IPlugInContext pluginContext)
        {
            IsFileLocal = isFileLocal;
            PluginContext = pluginContext;
        }

        #endregion Constructors

        #region Properties (1)

        /// <summary>
        /// Stream Data Source Reader Configuration
        /// </summary>
        public override DataSourceReaderConfiguration DataSource
        {
            // Stream Data Source Reader Configuration
            get { return dataSourceMetadata; }
            set
            {
                // A configuration that is not a stream configuration becomes null, and GetFileType
                // then returns FileType.None.
                dataSourceMetadata = value as StreamDataSourceReaderConfiguration;
                this.FileType = MetadataFileType.GetFileType(this.dataSourceMetadata);
            }
        }

        #endregion Properties

        #region Methods (3)

        // Public Methods (1) 

        /// <summary>
        /// Reads the feilds and Data from the files in file system
        /// </summary>
        /// <param name="data">Data holder for the metadata preview</param>
        public override void Read(PreviewData data)
        {
            Log.Debug("Read method in PreviewFixDataReader");
            var metadata = this.dataSourceMetadata as StreamDataSourceReaderConfiguration;
            var FixPreviewService = new FixPreviewService();
            FixPreviewService.PluginContext = PluginContext;

            var fixPreview = FixPreviewService;

            if ((metadata != null) && !string.IsNullOrEmpty(metadata.Path))
            {
                // Checked for every path but used only for local files: a missing local file skips
                // both the local processing and the loading below, so Read returns with nothing
                // added and no error.
                bool fileExist = File.Exists(metadata.Path);
                if (IsFileLocal)
                {
                    string fileId = Guid.NewGuid().ToString();
                    FileUrl = "esclient:" + fileId;

                    var url = ServiceFacade.Instance.Connection.GetUrl(GatewayType.RemoteBroker, "/managers/PlatformRuntime/esclient/v1.0/" + fileId);
                    if (fileExist)
                    {
                        new PreviewLocalFileProcessor(new Uri(url), metadata.Path).Process();
                    }

                    Log.Debug("file url " + metadata.Path);

                }
                else if (HasBrowseReadPermission())
                    FileUrl = ServiceFacade.Instance.Connection.GetUrlWithoutPort("esfile", metadata.Host, metadata.Path);
                else
                    throw new PreviewException(string.Format(ErrorDisplayFormat, EntityType, AccessIsDeniedMsg));

                if ((IsFileLocal && fileExist) || (!IsFileLocal))
                {
                    // FileType comes from the same configuration, so the type checks in each case
                    // normally hold; any other file type, for example Delimited for a CSV
                    // configuration, throws the WrongFileException resource message.
                    switch (this.FileType)
                    {
                        case FileType.FixedWidth:
                            if (metadata is FWStreamDataSourceReaderConfiguration)
                            {
                                fixPreview.LoadFixedWidthRecords(metadata as FWStreamDataSourceReaderConfiguration, data.PreviewRecords, FileUrl);
                                // Columns are added after the records, and only when records were
                                // loaded for this type.
                                LoadColumns(data.PreviewColumns);
                            }
                            break;
                        case FileType.LineSequential:
                            if (metadata is LSStreamDataSourceReaderConfiguration)
                            {
                                fixPreview.LoadLSRecords(metadata as LSStreamDataSourceReaderConfiguration, data.PreviewRecords, FileUrl);
                                // Line-sequential files use the same FWField-based columns as
                                // fixed-width ones.
                                LoadColumns(data.PreviewColumns);
                            }
                            break;
                        default:
                            throw new Exception(Properties.Resources.WrongFileException);
                    }
                }

            }
        }
        // Private Methods (2) 

        private void LoadColumns(PreviewColumns columns)
        {
            try
            {
                // Only FWField entries become columns, using their name, start position and
                // length; other field types are skipped. A null Fields array, or any other
                // failure, is replaced by a plain "Error loading columns" exception.
                foreach (var fieldMD in this.dataSourceMetadata.Fields)
                {
                    var field = fieldMD as FWField;
                    if (field != null)
                    {
                        columns.Add(new PreviewFixColumn(field.Name, field.StartPosition, field.Length));
                    }
                }
            }
            catch
            {
                throw new Exception("Error loading columns");
            }
        }

        #endregion Methods
    }
}
