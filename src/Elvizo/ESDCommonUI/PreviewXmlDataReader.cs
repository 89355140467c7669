/*
 * Previews an XML file with an optional remote schema. Read resolves the file URL like the other
 * stream readers, builds a schema URL when one applies, and passes both to XmlPreviewService,
 * which fills the preview data. The configuration's XMLField entries then become numbered preview
 * columns, and Fields is replaced with plain string-typed Field objects.
 */
using System;
using System.Linq;
using Elvizo.IXNEDEX.Common.Applications.Dataflow.Preview;
using Elvizo.IXNEDEX.Common.Applications.FileProcessor;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;
using Elvizo.IXNEDEX.SAL;
using System.IO;
using log4net;

namespace Elvizo.ESDCommonUI
{
    /// <summary>
    /// Class that defines the behavior retrieving records from a XML stream.
    /// </summary>
    /// <seealso cref="StreamDataSourceReaderConfiguration"/>
    /// <seealso cref="PreviewDataReader"/>
    public class PreviewXmlDataReader : PreviewDataReader
    {
        #region Variables (4)

        private readonly bool _isFileLocal;
        private readonly bool _isSchemaRemote;
        private string _fileUrl;
        /// <summary>
        /// Empty unless the schema is remote and XSDPath ends in "xsd"; recomputed on every Read.
        /// </summary>
        private string _schemaUrl;
        private readonly IPlugInContext _plugInContext;
        private static readonly ILog Log = LogManager.GetLogger(typeof(PreviewXmlDataReader));

        #endregion Variables

        #region Constructors (1)

        /// <summary>
        /// Default constructor of the PreviewXmlDataReader
        /// </summary>
        public PreviewXmlDataReader(bool isFileLocal, bool isSchemaRemote, IPlugInContext plugInContext)
        {
            _isFileLocal = isFileLocal;
            _isSchemaRemote = isSchemaRemote;
            _plugInContext = plugInContext;
        }

        #endregion Constructors

        #region Methods (3)

        // Public Methods (1) 

        /// <summary>
        /// Reads the feilds and Data from the files in file system
        /// </summary>
        /// <param name="data">Data holder for the metadata preview</param>
        public override void Read(PreviewData data)
        {
            // Reads through the virtual DataSource property, so only an
            // XMLStreamDataSourceReaderConfiguration with a path is previewed; anything else
            // returns without change.
            var c = this.DataSource as XMLStreamDataSourceReaderConfiguration;
            if (c != null && !string.IsNullOrEmpty(c.Path))
            {
                if (_isFileLocal)
                {
                    string fileId = Guid.NewGuid().ToString();
                    _fileUrl = "esclient:" + fileId;

                    var url = ServiceFacade.Instance.Connection.GetUrl(GatewayType.RemoteBroker, "/managers/PlatformRuntime/esclient/v1.0/" + fileId);

                    new PreviewLocalFileProcessor(new Uri(url), c.Path).Process();
                    Log.Debug("file url " + c.Path);
                }
                else if (HasBrowseReadPermission())
                    _fileUrl = ServiceFacade.Instance.Connection.GetUrlWithoutPort("esfile", c.Host, c.Path);
                else
                    throw new PreviewException(string.Format(ErrorDisplayFormat, EntityType, AccessIsDeniedMsg));

                // The suffix check is case-sensitive: "types.xsd" yields a URL from XSDProtocol,
                // XSDHost and XSDPath, while "types.XSD", an empty path or a local schema yields
                // an empty string.
                _schemaUrl = (_isSchemaRemote && !string.IsNullOrEmpty(c.XSDPath) && c.XSDPath.EndsWith("xsd")) ?
                        ServiceFacade.Instance.Connection.GetUrl(c.XSDProtocol, c.XSDHost, c.XSDPath) : string.Empty;
                LoadRecords(data, c);
            }
        }

        // Private Methods (2) 

        /// <summary>
        /// Reads the feilds and Data from the files in file system
        /// </summary>
        /// <param name="data">Data holder for the metadata preview</param>
        private void LoadRecords(PreviewData data, XMLStreamDataSourceReaderConfiguration metadata)
        {
            if (metadata == null) return;
            // A local file that does not exist is skipped with no error; remote files are always
            // passed on.
            if (!_isFileLocal || (_isFileLocal && File.Exists(metadata.Path)))
            {
                var preview = new XmlPreviewService();
                preview.PluginContext = _plugInContext;
                preview.ReadRecords(data, metadata, _fileUrl, _schemaUrl);
                // Runs after ReadRecords, so the columns built from Fields are appended after
                // anything the service already placed in PreviewColumns.
                this.dataSourceMetadata.Fields = UpdateColumns(data.PreviewColumns, this.dataSourceMetadata.Fields);
            }

        }

        /// <summary>
        /// colNo counts every field, not only XMLField ones, so numbers can skip: fields A
        /// (XMLField), B (other type) and C (XMLField) give columns A=1 and C=3 and a Fields array
        /// of A and C only. The returned array holds new Field instances, not XMLField ones. A null
        /// fields sequence, or any failure, is replaced by the ErrorLoadingColumns resource
        /// message.
        /// </summary>
        private static Field[] UpdateColumns(PreviewColumns previewColumns, System.Collections.Generic.IEnumerable<Field> fields)
        {
            var field_s = new System.Collections.Generic.List<Field>();
            try
            {
                int colNo = 0;
                foreach (var Field in fields)
                {
                    colNo++;
                    var field = Field as XMLField;
                    if (field != null)
                    {
                        string name = field.Name;
                        previewColumns.Add(new PreviewDelimitedColumn(name, colNo));
                        var fld = new Field { Name = name, Type = "string" };
                        field_s.Add(fld);
                    }
                }
            }
            catch
            {
                throw new Exception(Properties.Resources.ErrorLoadingColumns);
            }
            return field_s.ToArray();
        }
        #endregion Methods
    }
}
