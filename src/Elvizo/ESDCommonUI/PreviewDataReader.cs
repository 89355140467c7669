using System;
using Elvizo.IXNEDEX.Common.Applications.Dataflow.Preview;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.Services;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Services;

namespace Elvizo.ESDCommonUI
{
    /// <summary>
    /// Abstract class defines the basic behaviors of a preview data reader on stream
    /// </summary>
    /// <remarks>
    /// This class will be extended by concrete classes that define the behaviors of 
    /// Preview Data Readers that read data  from a stream (local file or FileServer) 
    /// of defferent types: FIx, Delimited or XML. Each Type of Stream has a set of
    /// particularities that is implemented by each concrete Reader
    /// </remarks>
    /// <seealso cref="PreviewData"/>
    /// <seealso cref="DataSourceReaderConfiguration"/>
    /// <seealso cref="IPreviewDataReader"/>
    public abstract class PreviewDataReader : IPreviewDataReader
    {
        #region Constants (3)

        protected const string EntityType = "Resource Connection.Data Source";
        protected const string AccessIsDeniedMsg = "Access is denied";
        protected const string ErrorDisplayFormat = "{0}: {1}";
        #endregion  Constants

        #region Variables (4)

        protected DataSourceReaderConfiguration dataSourceMetadata;

        //Maximum Number of Records to Read
        protected const int NO_OF_RECORDS_TO_READ = 50;

        private AclService _securityService;

        #endregion Variables

        #region Constructors (1) 

        /// <summary>
        /// Default constructor of the PreviewDataReader
        /// </summary>
        /// <remarks>
        /// The dataSourceMetadata has to be initialized with a StreamDataSourceReaderConfiguration
        /// so that each derived class will execute as expected.
        /// </remarks>
        public PreviewDataReader()
        {
            // Derived readers cast this to StreamDataSourceReaderConfiguration, so a null or
            // non-stream value makes their Read do nothing.
            this.dataSourceMetadata = new StreamDataSourceReaderConfiguration();
        }

        #endregion Constructors

        #region Properties (1) 

        /// <summary>
        /// The setter stores the value as given; derived classes may narrow it by overriding.
        /// </summary>
        public virtual DataSourceReaderConfiguration DataSource
        {
            get { return this.dataSourceMetadata; }
            set { this.dataSourceMetadata = value; }
        }

        #endregion Properties

        #region Methods (5) 

        // Public Methods (3) 

        /// <summary>
        /// Reads internally the metadata's definition and the data of the file (local or FileServer)
        /// </summary>
        /// <param name="Data">
        /// This stores the Columns and Records collection that will be updated internally by the method
        /// </param>
        public virtual void Read(PreviewData Data)
        {
        }

        /// <summary>
        /// Does nothing here; only readers that override it fill in data types.
        /// </summary>
        public virtual void GetDataTypes(PreviewData data)
        {
        }

        // Private Methods (2) 

        private bool HasPermission(string id, string type, int permission)
        {
            // The ACL service is fetched lazily on first check and reused for later checks by this
            // instance.
            if (_securityService == null)
                _securityService = ServiceFacade.Instance.AclService;
            return _securityService.HasPermission(id, type, permission);
        }

        private string GetDefaultFileServerName()
        {
            string name = null;
            // With no default file server connection the name stays null and browse permission is
            // refused.
            FileServerConnection fsConnection = FileServerServiceFactory.Instance.FileServerService.GetDefaultFileServerConnection();

            if (fsConnection != null)
                name = fsConnection.Name;

            return name;
        }

        public bool HasBrowseReadPermission()
        {
            string defaultFileServer = GetDefaultFileServerName();
            // Permission is checked against the default file server, not the host in the
            // configuration; 1 is the permission value passed for browse read.
            return defaultFileServer != null && HasPermission(defaultFileServer, EntityType, 1);
        }

        #endregion Methods
    }
}
