/*
 * Translates a plug-in's stream reader configuration into the file server runtime's web service
 * proxy types, calls that service to preview records or detect field data types, and converts each
 * reply back into plug-in response objects. ConvertDataSourceConfiguration picks a converter by
 * the configuration's runtime type. Each converter builds the matching proxy object, then shared
 * helpers copy stream settings, reader settings and field definitions onto it. Both public methods
 * share one lazily created FileServerRuntimeService instance. The response converters substitute
 * empty or default results when the service returns null.
 */
using System.Collections.Generic;
using System.Linq;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;
using Elvizo.IXNEDEX.SAL.Services;
using WS = Elvizo.IXNEDEX.WebServiceProxies.FileServerRuntime;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context
{
    public class PreviewFileServiceImpl : IPreviewFileService
    {
        /// <summary>
        /// Created on the first call to either public method and then reused by both, so one
        /// service instance serves every later request made through this object.
        /// </summary>
        private FileServerRuntimeService FileServerService;
        public PreviewFileServiceImpl() { }
        #region IPreviewFileService Members

        public PreviewResponse PreviewFile(StreamDataSourceReaderConfiguration config)
        {
            if (FileServerService == null)
            {
                FileServerService = new FileServerRuntimeService();
            }
            // Any configuration other than the four recognized subtypes, including null, converts
            // to null, and that null is what ParseRecords receives.
            var request = ConvertDataSourceConfiguration(config);
            // The reply is wrapped so the caller gets a PreviewResponse with a non-null Records
            // array, even when the service returns null or no records.
            return ConvertPreviewResponse(FileServerService.ParseRecords(request));
        }

        public FieldsDataTypeResponse DetectType(StreamDataSourceReaderConfiguration config)
        {
            if (FileServerService == null)
            {
                FileServerService = new FileServerRuntimeService();
            }
            var request = ConvertDataSourceConfiguration(config);
            // The reply becomes a FieldsDataTypeResponse whose fieldDataType is copied only when
            // the service returned at least one entry.
            return ConvertFieldsDataTypeResponse(FileServerService.GetDataType(request));
        }
        #endregion

        static WS.StreamDataSourceReaderConfiguration ConvertDataSourceConfiguration(StreamDataSourceReaderConfiguration config)
        {
            WS.StreamDataSourceReaderConfiguration wsConfiguration = null;
            // The type checks run in order and the first match wins; with no match,
            // wsConfiguration stays null.
            if (config is CSVStreamDataSourceReaderConfiguration)
            {
                wsConfiguration = ConvertDelimitedConfiguration(config as CSVStreamDataSourceReaderConfiguration);
            }
            else if (config is LSStreamDataSourceReaderConfiguration)
            {
                wsConfiguration = ConvertLineSequentialConfiguration(config as LSStreamDataSourceReaderConfiguration);
            }
            else if (config is FWStreamDataSourceReaderConfiguration)
            {
                wsConfiguration = ConvertFixedWidthConfiguration(config as FWStreamDataSourceReaderConfiguration);
            }
            else if (config is XMLStreamDataSourceReaderConfiguration)
            {
                wsConfiguration = ConvertXmlConfiguration(config as XMLStreamDataSourceReaderConfiguration);
            }
            return wsConfiguration;
        }

        // Converts the resource configuration for the XML file
        private static WS.StreamDataSourceReaderConfiguration ConvertXmlConfiguration(XMLStreamDataSourceReaderConfiguration config)
        {
            // The proxy is always built in preview mode with validation off, whatever the plug-in
            // configuration holds. A null or empty XSDUrl is sent as null, and only the first
            // XPath is used: XPaths of ["/a/b", "/c"] gives "/a/b", while a null or empty array
            // gives string.Empty.
            var wsConfiguration = new WS.XMLDataSourceReaderConfiguration()
            {
                preview = true,//Always preview instead of parsing everything
                schemaEncoding = config.XSDEncoding,
                schemaUrl = string.IsNullOrEmpty(config.XSDUrl) ? null : config.XSDUrl,
                previewFieldXPath = (config.XPaths != null && config.XPaths.Length > 0) ? config.XPaths[0] : string.Empty,
                validate = false
            };

            ConvertStreamDataSourceConfiguration(config, wsConfiguration);
            ConvertDataSourceReaderConfiguration(config, wsConfiguration);
            // Fills fields from XmlFields; the generic Fields array that the delimited path copies
            // is not used for XML.
            ConvertXmlDataSourceConfiguration(config, wsConfiguration);

            return wsConfiguration;
        }

        // Converts the resource configuration for the Delimited file
        private static WS.StreamDataSourceReaderConfiguration ConvertDelimitedConfiguration(CSVStreamDataSourceReaderConfiguration config)
        {
            var wsConfiguration = new WS.CSVStreamDataSourceReaderConfiguration
            {
                delimiterAsHex = config.DelimiterAsHex,
                lineSeparatorAsHex = config.LineSeparatorAsHex,
                skipFirstRow = config.SkipFirstRow,
                textQualifierAsHex = config.TextQualifierAsHex
            };

            ConvertStreamDataSourceConfiguration(config, wsConfiguration);
            ConvertDataSourceReaderConfiguration(config, wsConfiguration);
            // This is the two-argument overload, which copies plain name and type fields; it is
            // not the one-argument dispatcher of the same name.
            ConvertDataSourceConfiguration(config, wsConfiguration);

            return wsConfiguration;
        }

        // Converts the resource configuration for the base of a Stream type
        private static void ConvertStreamDataSourceConfiguration(StreamDataSourceReaderConfiguration config, WS.StreamDataSourceReaderConfiguration wsConfiguration)
        {
            wsConfiguration.encoding = config.Encoding;
            wsConfiguration.overrideDefaultSortConfiguration = config.OverrideDefaultSortConfiguration;
            wsConfiguration.strictlyEnforceColumnCount = config.StrictlyEnforceColumnCount;
            wsConfiguration.url = config.Url;
            // A null or empty TrimFields collection becomes a null array, not an empty one.
            wsConfiguration.trimFields = ConvertTrimFields(config.TrimFields);

            var sortConfigurations = config.SortConfiguration;
            // Without a sort configuration, the cache sizes and the compression flag keep the
            // proxy's default values.
            if (sortConfigurations != null)
            {
                wsConfiguration.externalCacheSize = sortConfigurations.ExternalCacheSize;
                wsConfiguration.internalCacheSize = sortConfigurations.InternalCacheSize;
                wsConfiguration.useCompressedStream = sortConfigurations.UseCompressedStream;
            }
        }

        // Converts the data source reader configuration
        private static void ConvertDataSourceReaderConfiguration(DataSourceReaderConfiguration config, WS.DataSourceReaderConfiguration wsConfiguration)
        {
            wsConfiguration.firstRecord = config.FirstRecord;
            wsConfiguration.maxRows = config.MaxRows;
            // A null or empty SortColumns collection is sent as null.
            wsConfiguration.sortColumns = ConvertSortColumn(config.SortColumns);
        }

        // Converts the data source configuration
        private static void ConvertDataSourceConfiguration(DataSourceConfiguration config, WS.DataSourceConfiguration wsConfiguration)
        {
            WS.Field[] wsfields = null;
            var fields = config.Fields;
            // Null and empty field arrays are handled alike: Items ends up null, but the fields
            // wrapper object is still created and assigned.
            if (fields != null && fields.Length != 0)
            {
                int i = 0;
                wsfields = new WS.Field[fields.Length];
                foreach (var field in fields)
                {
                    wsfields[i] = new WS.Field()
                    {
                        name = field.Name,
                        type = field.Type
                    };
                    i++;
                }
            }
            wsConfiguration.fields = new WS.DataSourceConfigurationFields { Items = wsfields };
        }

        // Converts the resource configuration for the XML file, for the base to all XMl based types
        private static void ConvertXmlDataSourceConfiguration(XMLStreamDataSourceReaderConfiguration config, WS.XMLDataSourceReaderConfiguration wsConfiguration)
        {
            // PreviewDataHelper converts each XML field, and the result is turned into an array
            // before it is assigned.
            var wsXmlFields = Data.PreviewDataHelper.TranslateXmlBaseFieldsToServerRuntime(config.XmlFields).ToArray();
            wsConfiguration.fields = new WS.DataSourceConfigurationFields { Items = wsXmlFields};
        }

        // Converts the resource configuration for the Fixed Width file
        private static void ConvertFixedWidthDataSourceConfiguration(DataSourceConfiguration config, WS.DataSourceConfiguration wsConfiguration)
        {
            // Used for both fixed-width and line-sequential configurations, so both send
            // positional field definitions.
            WS.FWField[] wsfields = null;
            var fields = config.Fields;
            if (fields != null && fields.Length != 0)
            {
                int i = 0;
                wsfields = new WS.FWField[fields.Length];
                foreach (var field in fields)
                {
                    wsfields[i] = new WS.FWField()
                    {
                        name = field.Name,
                        type = field.Type
                    };
                    // Fields that are not FWField instances still get a name and type, but
                    // startPosition and length keep their defaults. A FWField starting at 10 with
                    // length 5 is sent with startPosition 10 and length 5.
                    var fwField = field as FWField;
                    if (fwField != null)
                    {
                        wsfields[i].startPosition = fwField.StartPosition;
                        wsfields[i].length = fwField.Length;
                    }
                    i++;
                }
            }
            wsConfiguration.fields = new WS.DataSourceConfigurationFields { Items = wsfields };
        }

        // Converts the Sort column resource
        private static WS.SortColumn[] ConvertSortColumn(ICollection<SortColumn> sortColumns)
        {
            WS.SortColumn[] wsSortColumns = null;
            // A separate index i fills the array because ICollection has no indexer; the array has
            // exactly Count slots, one per column, in enumeration order.
            if (sortColumns != null && sortColumns.Count > 0)
            {
                wsSortColumns = new WS.SortColumn[sortColumns.Count];
                var i = 0;
                foreach (var srtColumn in sortColumns)
                {
                    wsSortColumns[i] = new WS.SortColumn()
                    {
                        name = srtColumn.Name,
                        order = srtColumn.Order,
                        type = srtColumn.Type,
                        trimSpecified = srtColumn.TrimSpecified,
                    };

                    // Only none and all are mapped. Any other TrimType value leaves trim at the
                    // proxy's default, and trimSpecified is copied from the source independently
                    // of this switch.
                    switch (srtColumn.Trim)
                    {
                        case TrimType.none:
                            wsSortColumns[i].trim = WS.trimType.none;
                            break;
                        case TrimType.all:
                            wsSortColumns[i].trim = WS.trimType.all;
                            break;
                    }

                    i++;
                }
            }
            return wsSortColumns;
        }

        // Converts the TrimFields data source configuration
        private static Elvizo.IXNEDEX.WebServiceProxies.FileServerRuntime.StreamDataSourceReaderConfigurationEntry[] ConvertTrimFields(ICollection<StreamDataSourceReaderConfigurationEntry> trimFields)
        {
            Elvizo.IXNEDEX.WebServiceProxies.FileServerRuntime.StreamDataSourceReaderConfigurationEntry[] wsEntries = null;
            if (trimFields != null && trimFields.Count > 0)
            {
                wsEntries = new WebServiceProxies.FileServerRuntime.StreamDataSourceReaderConfigurationEntry[trimFields.Count];
                var i = 0;
                foreach (var field in trimFields)
                {
                    wsEntries[i] = new WebServiceProxies.FileServerRuntime.StreamDataSourceReaderConfigurationEntry()
                    {
                        key = field.Key,
                        valueSpecified = field.ValueSpecified
                    };

                    // Uses the same mapping as for sort columns: none and all map across, other
                    // values leave value at its default, and valueSpecified comes straight from
                    // the source entry.
                    switch (field.Value)
                    {
                        case TrimType.none:
                            wsEntries[i].value = WebServiceProxies.FileServerRuntime.trimType.none;
                            break;
                        case TrimType.all:
                            wsEntries[i].value = WebServiceProxies.FileServerRuntime.trimType.all;
                            break;
                    }

                    i++;
                }
            }
            return wsEntries;
        }

        // Converts the resource configuration for the line sequential type
        private static WS.StreamDataSourceReaderConfiguration ConvertLineSequentialConfiguration(
            LSStreamDataSourceReaderConfiguration config)
        {
            // Line-sequential shares the fixed-width field conversion, so its fields carry start
            // positions and lengths. Unlike the fixed-width path, it also sends a line separator.
            var wsConfiguration = new WS.LSStreamDataSourceReaderConfiguration
            {
                lineSeparatorAsHex = config.LineSeparatorAsHex,
                recordLength = config.RecordLength,
                skipFirstRow = config.SkipFirstRow,
            };

            ConvertStreamDataSourceConfiguration(config, wsConfiguration);
            ConvertDataSourceReaderConfiguration(config, wsConfiguration);
            ConvertFixedWidthDataSourceConfiguration(config, wsConfiguration);

            return wsConfiguration;
        }

        // Converts the resource configuration for the Fixed Width type
        private static WS.StreamDataSourceReaderConfiguration ConvertFixedWidthConfiguration(FWStreamDataSourceReaderConfiguration config)
        {
            // Beyond the shared settings, fixed-width sends only the record length and whether to
            // skip the first row.
            var wsConfiguration = new WS.FWStreamDataSourceReaderConfiguration
            {
                recordLength = config.RecordLength,
                skipFirstRow = config.SkipFirstRow
            };

            ConvertStreamDataSourceConfiguration(config, wsConfiguration);
            ConvertDataSourceReaderConfiguration(config, wsConfiguration);
            ConvertFixedWidthDataSourceConfiguration(config, wsConfiguration);

            return wsConfiguration;
        }

        private static PreviewResponse ConvertPreviewResponse(Elvizo.IXNEDEX.WebServiceProxies.FileServerRuntime.PreviewResponse wsPreviewResponse)
        {
            var response = new PreviewResponse();
            PreviewRecord[] records = null;
            if (wsPreviewResponse != null)
            {
                var wsRecords = wsPreviewResponse.records;
                // A null response, null records or an empty records array all leave records null,
                // which is replaced below by an empty array.
                if (wsRecords != null && wsRecords.Length != 0)
                {
                    records = new PreviewRecord[wsRecords.Length];
                    var j = 0;
                    foreach (var record in wsRecords)
                    {
                        // Each runtime record's values go to PreviewRecord in the same order, so
                        // record j of the reply becomes preview record j.
                        records[j] = new PreviewRecord(record.values);
                        j++;
                    }
                }
            }

            if (records == null)
            {
                records = new PreviewRecord[0];
            }

            response.Records = records;

            return response;
        }

        private static FieldsDataTypeResponse ConvertFieldsDataTypeResponse(
            Elvizo.IXNEDEX.WebServiceProxies.FileServerRuntime.FieldsDataTypeResponse wsFieldsDataTypeResponse)
        {
            var response = new FieldsDataTypeResponse();

            // When the reply or its fieldsType is null, or the array is empty, fieldDataType keeps
            // the value it has in the newly created response.
            if (wsFieldsDataTypeResponse != null &&
                wsFieldsDataTypeResponse.fieldsType != null &&
                wsFieldsDataTypeResponse.fieldsType.Length > 0)
            {
                response.fieldDataType = wsFieldsDataTypeResponse.fieldsType;
            }

            return response;
        }
    }
}
