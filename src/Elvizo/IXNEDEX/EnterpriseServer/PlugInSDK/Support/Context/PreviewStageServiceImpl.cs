using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewStage;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.Services;
using MapEntry = Elvizo.IXNEDEX.WebServiceProxies.Dataflow.MapEntry;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Data;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Context
{
    /// <summary>
    /// Sends a named stage with sample input tables to the dataflow service and converts the
    /// preview result into DataSets.
    /// </summary>
    public class PreviewStageServiceImpl : IPreviewStageService
    {
        /// <summary>
        /// Resolved from the shared ServiceFacade on first use, not in the constructor.
        /// </summary>
        private IDataflowService DataflowService;
        public PreviewStageServiceImpl() { }

        #region IPreviewStageService Members

        /// <summary>
        /// Options may be null, in which case null is sent. The filter list holds the columns to
        /// leave out; when it is null, every column is kept in each row.
        /// </summary>
        public ICollection<DataSet> PreviewStage(string stageName, string settings, ICollection<PlugInSDK.Interfaces.PreviewStage.MapEntry> options, ICollection<DataTable> inputData, ICollection<string> filterColumns)
        {
            if (DataflowService == null)
            {
                DataflowService = ServiceFacade.Instance.DataFlowService;
            }
            var cOptions = ConvertMapEntryOptions(options);
            var cInputData = GetInputData(inputData, filterColumns);

            return Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Data.PreviewDataHelper.ConvertPreviewData(DataflowService.PreviewStage(stageName, settings, cOptions, cInputData));
        }
        #endregion

        /// <summary>
        /// A null collection passes through as null. An empty collection becomes an empty array, so
        /// the two cases stay distinct for the service.
        /// </summary>
        static MapEntry[] ConvertMapEntryOptions(ICollection<PlugInSDK.Interfaces.PreviewStage.MapEntry> options)
        {
            if (options == null)
            {
                return null;
            }
            else
            {
                var cOptions = new MapEntry[options.Count];

                var i = 0;
                foreach (var option in options)
                {
                    cOptions[i] = new MapEntry { key = option.Key, value = option.Value };
                    i++;
                }
                return cOptions;
            }
        }

        /// <summary>
        /// Gets the input data leaving out the columns selected as 'Dont Pass Through'.
        /// Performs type conversions.
        /// </summary>
        /// <param name="inputData"></param>
        /// <param name="filterColumns">List of columns named with inputplug that were specified as "Do not pass through".</param>
        /// <returns></returns>
        private static WebServiceProxies.Dataflow.PreviewData[] GetInputData(ICollection<DataTable> inputData, ICollection<string> filterColumns)
        {
            var cData = new List<WebServiceProxies.Dataflow.PreviewData>();
            // if null, then initialize an empty data table, because inputdata should have one table at least
            if (inputData == null || inputData.Count == 0)
            {
                // Sends one data set with a single empty row map, because the service expects at
                // least one table.
                WebServiceProxies.Dataflow.DataMap[] drs = {
                                                               new WebServiceProxies.Dataflow.DataMap()
                                                           };
                var data = new WebServiceProxies.Dataflow.PreviewData { dataMaps = drs };
                cData.Add(data);
                return cData.ToArray();
            }
            foreach (var dataIn in inputData)
            {
                WebServiceProxies.Dataflow.DataMap[] drs;
                if (dataIn.Rows.Count == 0)
                {
                    // An empty table is still sent as one empty row map, so the table keeps its
                    // position in the input list.
                    drs = new WebServiceProxies.Dataflow.DataMap[1] {new WebServiceProxies.Dataflow.DataMap()};
                }
                else
                {
                    drs = new WebServiceProxies.Dataflow.DataMap[dataIn.Rows.Count];
                    var j = 0;
                    foreach (DataRow row in dataIn.Rows)
                    {
                        var deList = new List<WebServiceProxies.Dataflow.DataEntry>();
                        foreach (DataColumn col in dataIn.Columns)
                        {
                            // A column is sent unless the filter list exists and names it.
                            // With a null filter list, every column is sent.
                            if (filterColumns == null || !filterColumns.Contains(col.ColumnName))
                            {
                                var de = new WebServiceProxies.Dataflow.DataEntry
                                           {
                                               name = col.ColumnName,
                                               Item = DataEntryHelper.GetDataEntryItem(col, row)
                                           };

                                deList.Add(de);
                            }
                        }
                        drs[j++] = new WebServiceProxies.Dataflow.DataMap { data_entries = deList.ToArray() };
                    }
                }
                var data = new WebServiceProxies.Dataflow.PreviewData { dataMaps = drs };
                cData.Add(data);
            }
            return cData.ToArray();
        }
    }
}
