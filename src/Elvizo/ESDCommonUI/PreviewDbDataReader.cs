/*
 * Previews database-backed data. For a JDBC configuration that does not name a stored procedure,
 * Read asks the data source service from the plug-in context for sample rows. It turns the column
 * names of the first row into preview columns and string-typed Fields on the configuration, and
 * adds each non-null row's values as a preview record. The service is looked up on the first read
 * and then reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvizo.IXNEDEX.Common.Applications.Dataflow.Preview;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.Services;

namespace Elvizo.ESDCommonUI
{
    /// <summary>
    /// Class that defines the behavior retrieving records from a DataSource.
    /// </summary>
    /// <seealso cref="DataSourceReaderConfiguration"/>
    /// <seealso cref="PreviewDataReader"/>
    public class PreviewDbDataReader : PreviewDataReader
    {
        #region Variables (2)

        private readonly IPlugInContext PluginContext;
       
        /// <summary>
        /// Cached data source service; it stays null until a PreviewRecords call finds a plug-in
        /// context, and stays null for good if the context is null.
        /// </summary>
        private IDataSourceService Service;
        #endregion Variables

        #region Constructors (1)

        /// <summary>
        /// Default constructor of the PreviewDbDataReader
        /// </summary>
        public PreviewDbDataReader(IPlugInContext pluginContext)
        {
            this.PluginContext = pluginContext;
        }

        #endregion Constructors

        #region Properties (1)
        #endregion Properties

        #region Methods (3)

        // Private Methods (3)

        /// <summary>
        /// Retrieves the preview records from the data source service
        /// </summary>
        private List<DataRow> PreviewRecords()
        {
            List<DataRow> rowList = null;
            if (Service == null && PluginContext != null)
                Service = PluginContext.GetInterface<IDataSourceService>();
            var jdbcDataSourceReaderConfiguration = this.dataSourceMetadata as JdbcDataSourceReaderConfiguration;
            // Only a JdbcDataSourceReaderConfiguration whose entity type is not a stored procedure
            // is previewed; any other configuration, or a missing service, leaves rowList null,
            // which Read treats as nothing to show.
            if (jdbcDataSourceReaderConfiguration != null && jdbcDataSourceReaderConfiguration.DatabaseEntityType != JdbcDataSourceReaderConfiguration.STORED_PROCEDURE_ENTITY_TYPE && Service != null)
                rowList = Service.PreviewJdbcRecords(jdbcDataSourceReaderConfiguration);

            return rowList;
        }

        /// <summary>
        /// Reads the fields and Data from the database
        /// </summary>
        /// <param name="data">Data holder for the metadata preview</param>
        public override void Read(PreviewData data)
        {
            try
            {
                if (this.dataSourceMetadata == null) return;
                List<DataRow> records = PreviewRecords();
                if (records == null || records.Count <= 0) return;
                for(int i=0;i < records.Count;i++)
                {
                    if(records[i] != null)
                    {
                        // Column names come only from the row at index 0; if that entry is null,
                        // no columns or Fields are set, though later rows are still added as
                        // records.
                        if(i == 0)
                            this.dataSourceMetadata.Fields = UpdateColumns(records[i].ColumnNames, data.PreviewColumns);
                        data.PreviewRecords.Add(new PreviewRecord(records[i].ColumnValues));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from the service call or UpdateColumns, is rethrown
                // as a plain Exception carrying the message of a JobServiceException built from
                // the original message.
                throw new Exception((new JobServiceException(ex.Message)).Message);
            }
        }

        /// <summary>
        /// Builds one preview column per name, numbered from 1, and a matching Field typed
        /// "string"; for example, names ID and Name give columns (ID, 1) and (Name, 2). Any
        /// exception along the way is replaced by the ErrorLoadingColumns resource message.
        /// </summary>
        private static Field[] UpdateColumns(IEnumerable<string> columns, PreviewColumns previewColumns)
        {
            var fields = new List<Field>();
            try
            {
                int colNo = 0;
                foreach (var row in columns)
                {
                    colNo++;
                    previewColumns.Add(new PreviewDelimitedColumn(row, colNo));
                    var field = new Field { Name = row, Type = "string" };
                    fields.Add(field);
                }
            }
            catch
            {
                throw new Exception(Properties.Resources.ErrorLoadingColumns);
            }
            return fields.ToArray();
        }
        #endregion Methods
    }
}
