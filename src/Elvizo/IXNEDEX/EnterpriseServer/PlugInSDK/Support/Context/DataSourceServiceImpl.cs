/*
 * Adapts the plug-in SDK data source interface to the services on ServiceFacade.Instance,
 * converting SDK types to SAL and web service proxy types on the way in and back to SDK types on
 * the way out. Each public method converts its arguments through a private static helper, calls
 * DataSourceService or JdbcDataSourceService, and converts the result back. The class holds no
 * state of its own, so each call reads the ServiceFacade singleton afresh. Reader configurations
 * pass through three copy steps (direct fields, paging and sorting, then the field list), while
 * writer configurations skip the paging and sorting step.
 */
namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource;
    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;
    using Elvizo.IXNEDEX.SAL;
    using Elvizo.IXNEDEX.SAL.DataTypes;
    using Elvizo.IXNEDEX.WebServiceProxies.JdbcDataSource;
    using DataRow = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataRow;
    using DataSourceConnection = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceConnection;
    using DataSourceEntity = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceEntity;
    using DataSourceItem = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceItem;
    using DefinitionProperty = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DefinitionProperty;
    using JdbcDataSourceReaderConfiguration = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.JdbcDataSourceReaderConfiguration;
    using JdbcDataSourceWriterConfiguration = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.JdbcDataSourceWriterConfiguration;
    using JdbcField = Elvizo.IXNEDEX.WebServiceProxies.JdbcDataSource.JdbcField;
    using SortColumn = Elvizo.IXNEDEX.WebServiceProxies.JdbcDataSource.SortColumn;
    using trimType = Elvizo.IXNEDEX.WebServiceProxies.JdbcDataSource.trimType;

    /// <summary>
    /// Encapsulates the functionality provided by the data source APIs as an interface.
    /// </summary>
    public class DataSourceServiceImpl : IDataSourceService
    {
        #region IDataSourceService Members
        
        /// <summary>
        /// Get the list of available connections
        /// </summary>
        /// <returns>List of connection names configured in the system</returns>
        public List<string> GetConnectionNames()
        {
            // The service's list is handed back as it is, with no conversion or filtering.
            return ServiceFacade.Instance.DataSourceService.GetConnectionNames();
        }

        /// <summary>
        /// Get the data source connection by name
        /// </summary>
        /// <param name="name">Connection name</param>
        /// <returns>Data source connection by the given name</returns>
        public DataSourceConnection GetConnectionByName(string name)
        {
            // The SAL lookup decides the outcome: when it returns null, the null check below is
            // skipped and this method returns null too.
            Elvizo.IXNEDEX.SAL.DataTypes.DataSourceConnection connection = ServiceFacade.Instance.DataSourceService.GetConnectionByName(name);
            Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceConnection dataSourceConnection = null;

            if (connection != null)
            {
                // The option and driver helpers read connection.Options and the driver's
                // DriverOptions and DriverUrls directly, so a connection returned here must carry
                // non-null collections for this to succeed.
                dataSourceConnection = new Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceConnection
                {
                    Name = connection.Name,
                    Id = connection.ID,
                    Options = ConvertConnectionOptions(connection),
                    DataSourceDriver = ConvertDataSourceDriver(connection)
                };
            }

            return dataSourceConnection;
        }

        /// <summary>
        /// Previews the records read with the given reader configuration.
        /// </summary>
        /// <param name="config">The jdbc data source reader config.</param>
        /// <returns>Rows read from the data source</returns>
        public List<DataRow> PreviewJdbcRecords(JdbcDataSourceReaderConfiguration config)
        {
            // ConvertPreviewInput returns null for a null config, and that null is then passed on
            // to ReadJdbcRecords unchanged.
            var data = ConvertPreviewInput(config);
            // ConvertPreviewOutput never returns null, so a null or empty service result reaches
            // the caller as an empty list.
            return ConvertPreviewOutput(ServiceFacade.Instance.JdbcDataSourceService.ReadJdbcRecords(data));
        }

        /// <summary>
        /// Gets SQL statement generated given the reader configuration.
        /// </summary>
        /// <param name="config">The jdbc data source reader config.</param>
        /// <returns>The sql statement.</returns>
        public string getSqlStatement(JdbcDataSourceReaderConfiguration config)
        {
            // The same conversion as PreviewJdbcRecords is used, so for one SDK config both calls
            // send identical proxy configurations, including paging, sort columns and fields.
            var input = ConvertPreviewInput(config);
            return ServiceFacade.Instance.JdbcDataSourceService.getSqlStatement(input);
        }

        /// <summary>
        /// Creates jdbc data source with the given configuration.
        /// </summary>
        /// <param name="config">The jdbc data source writer configuration.</param>
        public int createDataSourceEntity(JdbcDataSourceWriterConfiguration config)
        {
            // The integer from the service is returned unchanged; this layer gives it no meaning
            // of its own.
            var input = ConvertWriterInput(config);
            return ServiceFacade.Instance.JdbcDataSourceService.createDataSourceEntity(input);
        }     

        /// <summary>
        /// Get the entity meta data
        /// </summary>
        /// <param name="connectionName">Connection name, see GetConnectionNames</param>
        /// <param name="path">Table or View path</param>
        /// <returns>Meta data of the entity at the path</returns>
        public DataSourceEntity GetEntityMetaData(string connectionName, string path)
        {
            // Null comes back both when the service finds no entity and when the entity it finds
            // has no fields, because ConvertDataSourceEntity treats the two cases alike.
            return ConvertDataSourceEntity(ServiceFacade.Instance.DataSourceService.GetEntityMetaData(connectionName, path));
        }

        /// <summary>
        /// Find the entities within the connection
        /// </summary>
        /// <param name="connectionName">Connection name, see GetConnectionNames</param>
        /// <param name="path">Path to check, pass empty string for root </param>
        /// <param name="filter">Filter such as %</param>
        /// <param name="access">Access level for read or write</param>
        /// <returns>List of data source items at the path</returns>
        public List<DataSourceItem> FindDataSourceItems(string connectionName, string path, string filter, Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceAccess access)
        {
            // Read is the default, so any SDK access value other than Write is sent to the service
            // as Read.
            Elvizo.IXNEDEX.SAL.Services.DataSourceAccess dataSourceAccess = Elvizo.IXNEDEX.SAL.Services.DataSourceAccess.Read;
            if (access == Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceAccess.Write)
            {
                dataSourceAccess = Elvizo.IXNEDEX.SAL.Services.DataSourceAccess.Write;
            }

            // Unlike PreviewJdbcRecords, this returns null rather than an empty list when the
            // service returns null or no items.
            return ConvertDataSourceItems(ServiceFacade.Instance.DataSourceService.FindDataSourceItems(connectionName, path, filter, dataSourceAccess));
        }

        /// <summary>
        /// Builds the proxy reader configuration; the SDK config must be usable both as a
        /// PreviewFile DataSourceReaderConfiguration and as a DataSourceConfiguration, since it is
        /// passed to both helpers below.
        /// </summary>
        private static Elvizo.IXNEDEX.WebServiceProxies.JdbcDataSource.JdbcDataSourceReaderConfiguration ConvertPreviewInput(Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.JdbcDataSourceReaderConfiguration config)
        {
            if (config == null)
            {
                return null;
            }

            // Connection, entity, host, port, protocol, where clause and SQL text are copied one
            // to one; paging, sorting and fields are filled in by the two helper calls.
            var jdbcPreviewConfig = new Elvizo.IXNEDEX.WebServiceProxies.JdbcDataSource.JdbcDataSourceReaderConfiguration()
                           {
                               dataSourceConnectionName = config.DataSourceConnectionName,
                               databaseEntity = config.DatabaseEntity,
                               databaseEntityType = config.DatabaseEntityType,
                               host = config.Host,
                               port = config.Port,
                               protocol = config.Protocol,
                               whereClause = config.WhereClause,
                               sqlStatement = config.SQLStatement,
                           };

            // Sets firstRecord, maxRows and sortColumns on the proxy object.
            ConvertDataSourceReaderConfiguration(config, jdbcPreviewConfig);
            // Sets the fields wrapper last; the two helpers write separate properties, so their
            // order does not change the result.
            ConvertDataSourceConfiguration(config, jdbcPreviewConfig);

            return jdbcPreviewConfig;
        }

        /// <summary>
        /// Builds the proxy writer configuration; output mode, table truncation or drop, and the
        /// commit and progress thresholds are copied one to one.
        /// </summary>
        private static Elvizo.IXNEDEX.WebServiceProxies.JdbcDataSource.JdbcDataSourceWriterConfiguration ConvertWriterInput(Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.JdbcDataSourceWriterConfiguration config)
        {
            if (config == null)
            {
                return null;
            }

            var jdbcWriterConfig = new Elvizo.IXNEDEX.WebServiceProxies.JdbcDataSource.JdbcDataSourceWriterConfiguration()
                                  {
                                     dataSourceConnectionName = config.DataSourceConnectionName,
                                     databaseEntity = config.DatabaseEntity,
                                     databaseEntityType = config.DatabaseEntityType,
                                     host = config.Host,
                                     port = config.Port,
                                     protocol = config.Protocol,
                                     outputMode = config.OutputMode,
                                     progressThreshold = config.ProgressThreshold,
                                     truncateTable = config.TruncateTable,
                                     dropTable = config.DropTable,
                                     batchCommitThreshold = config.BatchCommitThreshold,
                                     commitBatchCount = config.CommitBatchCount
                                  };  
           
            // Only the shared field step runs here, so a writer configuration never gets
            // firstRecord, maxRows or sortColumns from this code.
            ConvertDataSourceConfiguration(config, jdbcWriterConfig);         
            return jdbcWriterConfig;
        }  
    
        /// <summary>
        /// Copies the paging window and converts the sort columns; a null or empty SortColumns
        /// collection leaves sortColumns null on the proxy.
        /// </summary>
        private static void ConvertDataSourceReaderConfiguration(Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile.DataSourceReaderConfiguration config, Elvizo.IXNEDEX.WebServiceProxies.JdbcDataSource.DataSourceReaderConfiguration wsConfig)
        {
            wsConfig.firstRecord = config.FirstRecord;
            wsConfig.maxRows = config.MaxRows;            
            wsConfig.sortColumns = ConvertSortColumn(config.SortColumns);              
        }

        /// <summary>
        /// Converts SDK sort columns to proxy sort columns, keeping the order of the SDK
        /// collection.
        /// </summary>
        private static SortColumn[] ConvertSortColumn(ICollection<Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile.SortColumn> sortColumns)
        {
            SortColumn[] retVal = null;

            // A null or empty collection yields a null array, not an empty one, so the proxy sees
            // no sortColumns element at all.
            if (sortColumns != null && sortColumns.Count > 0)
            {
                retVal = new SortColumn[sortColumns.Count];
                int count = 0;
                foreach (Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile.SortColumn sort in sortColumns)
                {
                    // Name, order, type and the trimSpecified flag are copied straight across;
                    // trim is chosen separately below.
                    retVal[count] = new SortColumn
                                    {
                                        name = sort.Name,
                                        order = sort.Order,
                                        type = sort.Type,
                                        trimSpecified = sort.TrimSpecified
                                    };

                    // Only two SDK trim values are mapped: none becomes None and all becomes
                    // LeadingAndTrailing. Any other value leaves trim at the proxy's default for a
                    // new SortColumn.
                    switch (sort.Trim)
                    {
                        case Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile.TrimType.none:
                            {
                                retVal[count].trim = trimType.None;
                                break;
                            }
                        case Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile.TrimType.all:
                            {
                                retVal[count].trim = trimType.LeadingAndTrailing;
                                break;
                            }
                    }

                    // The index follows enumeration order, so for a collection of three columns
                    // the results land at positions 0, 1 and 2 in the same order.
                    count ++;
                }                
            }

            return retVal;
        }

        /// <summary>
        /// Converts the SDK field list into the proxy's fields wrapper, used for both reader and
        /// writer configurations.
        /// </summary>
        private static void ConvertDataSourceConfiguration(Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile.DataSourceConfiguration config, Elvizo.IXNEDEX.WebServiceProxies.JdbcDataSource.DataSourceConfiguration wsConfig)
        {
            JdbcField[] retVal = null;

            var fields = config.Fields;
            // For a null or zero-length Fields array retVal stays null, which leads to a wrapper
            // with null Items.
            if (fields != null && fields.Length > 0)
            {
                retVal = new JdbcField[fields.Length];
                int count = 0;
                foreach (Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.JdbcField field in fields)
                {
                    // Each field's name, type, JDBC name, key, required and supported flags and
                    // width are copied; the position in the array is kept.
                    retVal[count] = new JdbcField
                    {
                        name = field.Name,
                        type = field.Type,
                        jdbcName = field.JdbcName,
                        primaryKey = field.PrimaryKey,
                        required = field.Required,
                        supported = field.Supported,
                        width = field.Width
                    };
                    count++;
                }
            }

            // The wrapper object is always assigned, even when Items is null, so wsConfig.fields
            // itself is never null after this call.
            wsConfig.fields = new DataSourceConfigurationFields { Items = retVal };
        }

        /// <summary>
        /// Turns proxy data rows into SDK rows, one SDK row per proxy row, in the same order.
        /// </summary>
        private static List<DataRow> ConvertPreviewOutput(WebServiceProxies.JdbcDataSource.DataRow[] wsOutput)
        {
            var retVal = new List<DataRow>();

            if (wsOutput != null && wsOutput.Length > 0)
            {
                // The column name and value arrays are assigned by reference, so each SDK row
                // shares its arrays with the proxy row it came from.
                retVal.AddRange(wsOutput.Select(wsDataRow => new DataRow()
                                                                 {
                                                                     ColumnNames = wsDataRow.columnNames,
                                                                     ColumnValues = wsDataRow.values, 
                                                                 }));   
            }

            // Returns an empty list for null or empty input, never null.
            return retVal;
        }

        /// <summary>
        /// Options is read as a non-generic collection; Cast throws InvalidCastException if any
        /// element is not a SAL DefinitionProperty.
        /// </summary>
        private static List<Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DefinitionProperty> ConvertConnectionOptions(Elvizo.IXNEDEX.SAL.DataTypes.DataSourceConnection connection)
        {
            return connection.Options.Cast<Elvizo.IXNEDEX.SAL.DataTypes.DefinitionProperty>().Select(property => new DefinitionProperty
                                                                                                       {
                                                                                                           Name = property.Name, 
                                                                                                           Value = property.Value
                                                                                                       }).ToList();
        }

        /// <summary>
        /// Maps the SAL driver, with its options and URLs, into the SDK driver type.
        /// </summary>
        private static Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceDriver ConvertDataSourceDriver(Elvizo.IXNEDEX.SAL.DataTypes.DataSourceConnection connection)
        {
            var wsDataSourceDriver = connection.DataSourceDriver;

            // Id, name, read-only flag, driver class name and connection string template are
            // copied directly, while the option and URL collections are cast and rebuilt as lists,
            // which throws if an element has another type.
            return new Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceDriver
            {
                Id = wsDataSourceDriver.ID,
                Name = wsDataSourceDriver.Name,
                ReadOnly = wsDataSourceDriver.ReadOnly,
                JdbcDriverClassName = wsDataSourceDriver.JdbcDriverClassName,
                ConnectionStringTemplate = wsDataSourceDriver.ConnectionStringTemplate,
                DriverOptions = wsDataSourceDriver.DriverOptions.Cast<Elvizo.IXNEDEX.SAL.DataTypes.DriverOption>().Select(driverOption => 
                                                        new Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DriverOption
                                                          {
                                                              Name = driverOption.Name,
                                                              Token = driverOption.Token,
                                                          }).ToList(),
                DriverUrls = wsDataSourceDriver.DriverUrls.Cast<Elvizo.IXNEDEX.SAL.DataTypes.DataSourceDriverURL>().Select(driverUrl => 
                                                                        new Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceDriverUrl
                                                                          {
                                                                              Url = driverUrl.Url
                                                                          }).ToList(),
            };
        }

        /// <summary>
        /// Converts SAL entity metadata to the SDK entity, which keeps the name, type and a field
        /// array.
        /// </summary>
        private static Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceEntity ConvertDataSourceEntity(Elvizo.IXNEDEX.SAL.DataTypes.DataSourceEntity wsDataSourceEntity)
        {
            Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceEntity retVal = null;

            if (wsDataSourceEntity != null)
            {
                var wsFields = wsDataSourceEntity.fields;

                // An entity whose field collection is null or empty is not converted at all, so
                // retVal stays null for it.
                if (wsFields != null && wsFields.Count > 0)
                {
                    var fields = new Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.JdbcField[wsFields.Count];
                    var count = 0;
                    foreach (Elvizo.IXNEDEX.SAL.DataTypes.JdbcField wsField in wsFields)
                    {
                        // The post-increment fills positions 0 to Count minus 1 in enumeration
                        // order; SAL properties of mixed casing map onto the SDK's Pascal-case
                        // properties.
                        fields[count++] = new Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.JdbcField
                        {
                            Name = wsField.Name,
                            JdbcName = wsField.jdbcName,
                            PrimaryKey = wsField.primaryKey,
                            Required = wsField.Required,
                            Supported = wsField.supported,
                            Type = wsField.Type,
                            Width = wsField.width
                        };
                    }

                    // The entity is created only inside the non-empty fields branch, so every
                    // entity returned here has at least one field.
                    retVal = new Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceEntity
                    {
                        Name = wsDataSourceEntity.name,
                        Type = wsDataSourceEntity.type,
                        Fields = fields
                    };
                }
            }

            return retVal;
        }    
    
        /// <summary>
        /// Converts the SAL item collection to SDK items, one for each SAL item, in the
        /// collection's order.
        /// </summary>
        private static List<DataSourceItem> ConvertDataSourceItems(DataSourceItemCollection dataSourceItemCollection)
        {
            List<DataSourceItem> retVal = null;

            // A null or empty collection leaves retVal null rather than an empty list.
            if (dataSourceItemCollection != null && dataSourceItemCollection.Count > 0)
            {
                retVal = new List<DataSourceItem>();
                foreach (Elvizo.IXNEDEX.SAL.DataTypes.DataSourceItem item in dataSourceItemCollection)
                {
                    // Service item types not listed below map to Unknown; catalogs and containers
                    // stay folders that the database browser opens.
                    Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceItemType type = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceItemType.Unknown;
                    // Each listed SAL item type maps to the SDK type of the same name; for example
                    // a SAL View becomes an SDK View, and a type outside the switch keeps the
                    // Unknown value set above.
                    switch (item.type)
                    {
                        case Elvizo.IXNEDEX.SAL.DataTypes.DataSourceItem.DataSourceItemType.Catalog:
                            type = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceItemType.Catalog;
                            break;
                        case Elvizo.IXNEDEX.SAL.DataTypes.DataSourceItem.DataSourceItemType.Container:
                            type = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceItemType.Container;
                            break;
                        case Elvizo.IXNEDEX.SAL.DataTypes.DataSourceItem.DataSourceItemType.Schema:
                            type = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceItemType.Schema;
                            break;
                        case Elvizo.IXNEDEX.SAL.DataTypes.DataSourceItem.DataSourceItemType.Table:
                            type = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceItemType.Table;
                            break;
                        case Elvizo.IXNEDEX.SAL.DataTypes.DataSourceItem.DataSourceItemType.View:
                            type = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceItemType.View;
                            break;
                        case Elvizo.IXNEDEX.SAL.DataTypes.DataSourceItem.DataSourceItemType.SqlStatement:
                            type = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceItemType.SqlStatement;
                            break;
                    }

                    // Only the label, name and mapped type are carried into the SDK item.
                    var wsItem = new DataSourceItem
                        {
                            Label = item.label,
                            Name = item.name,
                            Type = type
                        };

                    retVal.Add(wsItem);
                }
            }

            return retVal;
        }

        #endregion
    }
}
