using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;

namespace Elvizo.ESDCommonUI
{
    /// <summary>
    /// Class that defines the MetadataFileType
    /// </summary>
    public class MetadataFileType
    {
        #region Methods (1) 

        // Public Methods (1) 

        /// <summary>
        /// Gets the FileType corresponding to the stream data source reader configuration
        /// </summary>
        /// <param name="dataSourceMetadata">the stream data source reader configuration</param>
        /// <returns>the File Type</returns>
        public static FileType GetFileType(DataSourceReaderConfiguration dataSourceMetadata)
        {
            // None is returned for a null configuration and for any type not matched below,
            // including XML configurations.
            var fileType = FileType.None;

            #region Validations

            if (dataSourceMetadata != null)
            {
                // Checks run in this order; a configuration type deriving from more than one of
                // these would take the first match.
                if (dataSourceMetadata is LSStreamDataSourceReaderConfiguration)
                    fileType = FileType.LineSequential;
                else if (dataSourceMetadata is FWStreamDataSourceReaderConfiguration)
                    fileType = FileType.FixedWidth;
                else if (dataSourceMetadata is CSVStreamDataSourceReaderConfiguration)
                    fileType = FileType.Delimited;
                else if (dataSourceMetadata is JdbcDataSourceReaderConfiguration)
                    fileType = FileType.Database;
            }

            #endregion

            return fileType;
        }

        #endregion Methods 
    }
}
