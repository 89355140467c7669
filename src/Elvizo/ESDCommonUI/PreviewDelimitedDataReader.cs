/*
 * Previews a delimited file for a stream configuration that has a path. A local file is handed to
 * PreviewLocalFileProcessor under a fresh esclient: identifier with a matching broker URL. A
 * remote file needs browse-read permission on the default file server and is addressed by an
 * esfile URL; without that permission a PreviewException is thrown. The URL is kept in FileUrl,
 * which LoadRecords and LoadTypes then pass to DelimitedPreviewService to fill records or record
 * types. Read and GetDataTypes follow the same steps and differ only in the URL overload used for
 * local files and in the final load call.
 */
using System;
using System.IO;
using Elvizo.IXNEDEX.Common.Applications.Dataflow.Preview;
using Elvizo.IXNEDEX.Common.Applications.FileProcessor;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;
using Elvizo.IXNEDEX.SAL;
using log4net;

namespace Elvizo.ESDCommonUI
{
    /// <summary>
    /// Class that defines the behavior retrieving records from a Delimited stream.
    /// </summary>
    /// <seealso cref="StreamDataSourceReaderConfiguration"/>
    /// <seealso cref="PreviewDataReader"/>
    public class PreviewDelimitedDataReader : PreviewDataReader
    {
        #region Variables (3)

        private readonly bool IsFileLocal;
        /// <summary>
        /// Set by Read or GetDataTypes just before the matching load call; LoadRecords and
        /// LoadTypes read it, so they depend on that order.
        /// </summary>
        private string FileUrl;
        private readonly IPlugInContext PluginContext;
        private static readonly ILog Log = LogManager.GetLogger(typeof(PreviewDelimitedDataReader));
        #endregion Variables

        #region Constructors (1)

        /// <summary>
        /// Default constructor of the PreviewDelimitedDataReader
        /// </summary>
        public PreviewDelimitedDataReader(bool isFileLocal, IPlugInContext pluginContext)
        {
            IsFileLocal = isFileLocal;
            PluginContext = pluginContext;
        }

        #endregion Constructors

        #region Properties (1)
        #endregion Properties

        #region Methods (3)

        // Public Methods (1) 

        /// <summary>
        /// Reads the feilds and Data from the files in file system
        /// </summary>
        /// <param name="Data">Data holder for the metadata preview</param>
        public override void Read(PreviewData data)
        {
            var metadata = this.dataSourceMetadata as StreamDataSourceReaderConfiguration;
            if ((metadata != null) && !string.IsNullOrEmpty(metadata.Path))
            {
                // Local files go through the broker; remote ones are checked against the default
                // file server, and a refusal gives the message "Resource Connection.Data Source:
                // Access is denied" built from ErrorDisplayFormat.
                if (IsFileLocal)
                {
                    // A new GUID per call gives each read its own identifier, and the same GUID
                    // ends both FileUrl and the broker path.
                    string fileId = Guid.NewGuid().ToString();
                    FileUrl = "esclient:" + fileId;

                    var url = ServiceFacade.Instance.Connection.GetUrl(GatewayType.RemoteBroker, "/managers/PlatformRuntime/esclient/v1.0/" + fileId);

                    new PreviewLocalFileProcessor(new Uri(url), metadata.Path).Process();
                    Log.Debug("file url " + metadata.Path);
                }
                else if (HasBrowseReadPermission())
                    FileUrl = ServiceFacade.Instance.Connection.GetUrlWithoutPort("esfile", metadata.Host, metadata.Path);
                else
                    throw new PreviewException(string.Format(ErrorDisplayFormat, EntityType, AccessIsDeniedMsg));

                LoadRecords(data, metadata);

            }
        }

        public override void GetDataTypes(PreviewData data)
        {
            var metadata = this.dataSourceMetadata as StreamDataSourceReaderConfiguration;
            if ((metadata != null) && !string.IsNullOrEmpty(metadata.Path))
            {
                if (IsFileLocal)
                {
                    string fileId = Guid.NewGuid().ToString();
                    FileUrl = "esclient:" + fileId;
                    
                    // Unlike Read, this builds the local URL with the GetUrl overload that takes
                    // no GatewayType.
                    var url = ServiceFacade.Instance.Connection.GetUrl("/managers/PlatformRuntime/esclient/v1.0/" + fileId);

                    new PreviewLocalFileProcessor(new Uri(url), metadata.Path).Process();
                    Log.Debug("file url " + metadata.Path);
                }
                else if (HasBrowseReadPermission())
                    FileUrl = ServiceFacade.Instance.Connection.GetUrlWithoutPort("esfile", metadata.Host, metadata.Path);
				else
					throw new PreviewException(string.Format(ErrorDisplayFormat, EntityType, AccessIsDeniedMsg));
                
                LoadTypes(data, metadata);
            }
        }


        // Private Methods (2) 

        /// <summary>
        /// Reads the feilds and Data from the files in file system
        /// </summary>
        /// <param name="data">Data holder for the metadata preview</param>
        private void LoadRecords(PreviewData data, StreamDataSourceReaderConfiguration metadata)
        {
            if (metadata == null) return;
            // A local path that does not exist loads nothing and raises no error; remote paths are
            // not checked here. A configuration that is not CSV also loads nothing.
            if (!IsFileLocal || (IsFileLocal && File.Exists(metadata.Path)))
            {
                var csvMetadata = metadata as CSVStreamDataSourceReaderConfiguration;
                if(csvMetadata != null)
                {
                    var preview = new DelimitedPreviewService();                    
                    preview.PluginContext = PluginContext;
                    preview.ReadRecords(data, csvMetadata, FileUrl);
                }                
            }
        }

        private void LoadTypes(PreviewData data, StreamDataSourceReaderConfiguration metadata)
        {
            // csvMetadata is null for a non-CSV configuration and is passed to GetRecordType as
            // is.
            var csvMetadata = metadata as CSVStreamDataSourceReaderConfiguration;
            var preview = new DelimitedPreviewService();
            
            preview.PluginContext = PluginContext;
            preview.GetRecordType(data, csvMetadata, FileUrl);
        }
        #endregion Methods
    }
}
