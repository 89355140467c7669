/*
 * Runs an inspection (preview) of a dataflow through the dataflow web service and loads the
 * resulting instance data. It keeps a list of inspection points and fills two DataSets, one per
 * grid, from that data. When two points are shown, the downstream point's data goes to grid one
 * and the upstream point's data to grid two. Adding, deleting or moving a point changes the grids
 * only after Run has loaded data; Run rebuilds both grids from the current points when it
 * finishes. Grid layouts are cached in memory and saved as gzip files in the per-user settings
 * folder, named by DataflowID and a per-channel key.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Configuration;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Web.Services.Protocols;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.AuthorizedServices;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Common.Applications.FileProcessor;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Data;
using Elvizo.IXNEDEX.Common.Applications.FileProcessor.ExceptionListener;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.WebServiceProxies.Dataflow;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Infragistics.Win.UltraWinGrid;
using DataflowDefinition = Elvizo.IXNEDEX.WebServiceProxies.Dataflow.DataflowDefinition;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection
{
    public class InspectionModel
    {
        /// <summary>
        /// Used only by Run to ask the server for an inspection.
        /// </summary>
        private readonly DataflowService dataflowManagerService;
        private static readonly log4net.ILog log =log4net.LogManager.GetLogger(typeof(InspectionModel));

        /// <summary>
        /// Instance data read from the preview. It stays null until Run loads it and is reset by
        /// ClearInspectionData; point changes refresh the grids only while it is non-null.
        /// </summary>
        private dataflow_data instanceData;
        /// <summary>
        /// Folder of the per-user config file; all layout files are read, written and deleted here.
        /// </summary>
        private string settingsPath;
        /// <summary>
        /// In-memory layouts keyed by GetLayoutKey. SaveLayout fills it, SaveLayouts writes it to
        /// disk, and GetLayout checks it before reading a file.
        /// </summary>
        private Dictionary<string, MemoryStream> layoutStreams = new Dictionary<string,MemoryStream>();

        private InspectionDataHelper dataHelper;

        #region public Methods and Properties

        public InspectionModel()
        {
            dataflowManagerService = new DataflowService();
            HasDownStream = false;
            InspectionPoints = new InspectionPointDataList();
            // Creates both DataSets before anything else, so the table-name properties never find
            // an empty Tables collection.
            InitializeDataSet();
            dataHelper = new InspectionDataHelper();

            //User settings: %APPDATA%\<<AppName>>\<<AppVersion>>
            //Get the Path to the User Settings File
            System.Configuration.Configuration config =ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            this.settingsPath = Path.GetDirectoryName(config.FilePath);
        }
        public IEventMediator EventMediator
        {
            get;
            set;
        }

        public bool HasDownStream
        {
            get;
            private set;
        }

        public bool Succeeded
        {
            get;
            private set;
        }


        /// <summary>
        /// True whenever Run stored instance data, including data whose state is "failed".
        /// </summary>
        public bool HasInspectionData
        {
            get
            {
                bool hasInspectionData = false;

                if (this.instanceData != null)
                {
                    hasInspectionData = true;
                }

                return hasInspectionData;
            }
        }

        public bool InitialRun
        {
            get;
            set;
        }

        public DataSet GridOneDataSet
        {
            get;
            private set;
        }

        public DataSet GridTwoDataSet
        {
            get;
            private set;
        }

        public string DataflowID
        {
            get;
            set;
        }

        /// <summary>
        /// Delete and Move compare point names with this name to find which grid shows a point, so
        /// the table carries the shown point's name after the helper fills it.
        /// </summary>
        public string GridOneTableName
        {
            get
            {
                return GridOneDataSet.Tables[0].TableName;
            }
            set
            {
                GridOneDataSet.Tables[0].TableName = value;
            }
        }

        public string GridTwoTableName
        {
            get
            {
                return GridTwoDataSet.Tables[0].TableName;
            }
            set
            {
                GridTwoDataSet.Tables[0].TableName = value;
            }
        }

        public InspectionPointDataList InspectionPoints
        {
            get;
            private set;
        }

        public int NumInspectionPoints
        {
            get
            {
                return InspectionPoints.Count;
            }
        }

        public string Correlationkey
        {
            get
            {
                return dataHelper.Correlationkey;
            }
        }

        public string SortColumnkey
        {
            get
            {
                return dataHelper.SortColumnKey;
            }
        }

        /// <summary>
        /// Empty string until instance data is loaded.
        /// </summary>
        public string JobState
        {
            get
            {
                string result = string.Empty;

                if (this.instanceData != null)
                {
                    result = this.instanceData.state;
                }

                return result;
            }
        }

        public List<UltraGridColumn> PreservedColumns { get; set; }
        public KeyValuePair<string, SortIndicator> Grid1SortColumn { get; set; }
        public KeyValuePair<string, SortIndicator> Grid2SortColumn { get; set; }

        /// <summary>
        /// Succeeded is set to true first and becomes false only on a "failed" or missing preview,
        /// or on an exception. If the definition declares inputs but none are given, a message is
        /// shown, no inspection runs, and instanceData keeps its earlier value.
        /// </summary>
        public void Run(DataflowDefinition dataflowDefinition, InspectionInputData[] inspectInputData)
        {
            try
            {
                Succeeded = true;
                InspectionInfo inspectionInfo = null;

                // A null dataflowDefinition throws here and ends up in the catch block, which
                // shows the default error.
                if(inspectInputData == null && dataflowDefinition.inputs != null)
                {
                    CM.MessageBox.Show(Properties.Resources.InspectionNoInput,
                        Properties.Resources.InspectionCaption,
                        CM.MessageButtons.OK,
                        CM.MessageIcon.Error);
                }
                else
                {
                    inspectionInfo = dataflowManagerService.inspectDataflow(dataflowDefinition, inspectInputData);
                }

                if(inspectionInfo != null)
                {
                    // Handle any To-Local file(s).
                    HandleLocalFiles(inspectionInfo.fileResources);

                    InspectionDataController controller = new InspectionDataController();
                    // Reads the instance data from the preview path the server returned. A null
                    // result counts as a failure below.
                    instanceData = controller.GetInspectionData(inspectionInfo.previewPath);

                    if (instanceData == null || instanceData.state == "failed")
                    {
                        Succeeded = false;
                        string msg = Properties.Resources.InspectionFailed;
                        if(instanceData != null)
                        {
                            string[] comments = instanceData.comments;
                            if(comments != null && comments.Length > 0)
                            {
                                // Only the first server comment is added, on a new line after the
                                // standard failure text.
                                msg = msg + '\n' + comments[0];
                            }
                        }

                       CM.MessageBox.Show(msg, 
                           Properties.Resources.InspectionCaption, 
                           CM.MessageButtons.OK, 
                           CM.MessageIcon.Error);                       
                    }
                }
            }
            catch (Exception ex)
            {
                Succeeded = false;
                bool defaultMessageError = true;
                if(ex is SoapException)
                {
                    // Only the text after the first colon is shown, so "Prefix: bad input" appears
                    // as "bad input". A SoapException without a colon falls through to the default
                    // error dialog and is not logged here.
                    int idx = ex.Message.IndexOf(":");
                    if(idx != -1)
                    {
                        CM.MessageBox.Show(ex.Message.Substring(idx + 1).Trim(),
                            Properties.Resources.InspectionCaption,
                            CM.MessageButtons.OK,
                            CM.MessageIcon.Error);
                        defaultMessageError  = false;
                        log.Debug("Exception from inspection", ex);
                    }
                }

                if(defaultMessageError)
                {
                    CM.MessageBox.ShowError(Properties.Resources.ProblemPreviewJob, ex);
                }
            }
            // Runs after both success and failure, so the grids are rebuilt from the current
            // points and whatever instanceData now holds.
            UpdateGridTable();
        }

        public DataMap[] GetInspectionData(string dataflowChannelID,IList fieldList)
        {
            // Passes the current instanceData, which may be null if Run has not loaded any.
            return dataHelper.GetInspectionData(dataflowChannelID, instanceData, fieldList);
        }

        public void ClearInspectionPoints()
        {
            // The grids are left as they are; only the point list and the downstream flag are
            // reset.
            InspectionPoints.Clear();
            HasDownStream = false;
        }

        public void ClearInspectionData()
        {
            // Both grids get new empty DataSets named Table1 and Table2. The inspection points are
            // kept.
            GridOneDataSet = null;
            GridTwoDataSet = null;

            InitializeDataSet();
            instanceData = null;
        }

        public void AddInspectionPoint(ICanvasInspectionPoint canvasObject, IDataflowChannel dataflowChannel)
        {
            // The point is always added to the list, even before any inspection data exists. Only
            // the first two points are shown; a third is listed but leaves the grids unchanged.
            InspectionPointData inspectionPointData = AddInspectionPointData(canvasObject,dataflowChannel);

            if(instanceData != null)
            {
                switch (NumInspectionPoints)
                {
                    //Called by AddCanvasObject, only be called when the point 
                    //is added onto first canvas channel.
                    case 1:
                        ClearGridOneDataSet();
                        UpdateDataTable(GridOneDataSet, inspectionPointData);
                        break;
                    //Called by AddCanvasObject.
                    case 2:
                        if (InspectionPoints.IsPointUpstream(0, 1))
                        {

                            // As UpStream point added in the first grid,
                            // we should move the point to the second grid,
                            // put the UpStream point to first grid.
                            GridTwoDataSet = GridOneDataSet.Copy();
                            ClearGridOneDataSet();
                            UpdateDataTable(GridOneDataSet, inspectionPointData);

                            HasDownStream = true;
                        }
                        else
                        {
                            // The new point goes to grid two, and the flag is set only when
                            // IsPointUpstream(1, 0) holds. The first point stays in grid one.
                            HasDownStream = InspectionPoints.IsPointUpstream(1, 0);

                            ClearGridTwoDataSet();
                            UpdateDataTable(GridTwoDataSet, inspectionPointData);
                        }
                        break;
                }
            }
        }

        public void DeleteInspectionPoint(ICanvasInspectionPoint canvasObject)
        {
            // Points are found by canvas object ID. An unknown ID changes nothing.
            InspectionPointData inspectionPointData = InspectionPoints.FindInpsectionPoint(canvasObject.ID);

            if (inspectionPointData != null)
            {
                string deletedPointName = inspectionPointData.InspectionPointName;
                InspectionPoints.Remove(inspectionPointData);

                if (instanceData != null)
                {
                    // The count is taken after removal, so case 1 means two points went down to
                    // one.
                    switch (NumInspectionPoints)
                    {
                        case 0:
                            ClearGridOneDataSet();
                            break;
                        case 1:
                            // Which point data should be in gridOne when points number changed from 2 to 1?
                            // If the removed point is the first added gridTwo, it should show in gridOne.
                            // otherwise, remove the gridTwo.
                            if (GridOneTableName.Equals(deletedPointName))
                            {
                                // The remaining point's data is copied from grid two into grid
                                // one.
                                GridOneDataSet = GridTwoDataSet.Copy();
                            }
                            else if (GridTwoTableName.Equals(deletedPointName))
                            {
                                ClearGridTwoDataSet();
                            }
                            break;
                        // With two or more points still listed, the grids are not changed.
                        default:
                            break;
                    }
                    // Reset whenever data is loaded, whatever the remaining count.
                    HasDownStream = false;
                }
            }
        }

        public void RenameInspectionPoint(string oldName, string newName)
        {
            // Only the list entry is renamed. A grid table keeps its old name until that grid is
            // refilled.
            InspectionPoints.RenameInspectionPoint(oldName, newName);
        }

        public void MoveInpsectionPoint(ICanvasInspectionPoint inspectionPoint, IDataflowChannel moveToChannel)
        {
            InspectionPointData movedPointData = InspectionPoints.FindInpsectionPoint(inspectionPoint.ID);

            if (movedPointData != null)
            {
                // The existing entry is updated in place, so its list position, sort state and
                // layout stay the same.
                movedPointData.InspectionPont = inspectionPoint;
                movedPointData.DataflowChannel = moveToChannel;

                if(instanceData != null)
                {
                    switch (NumInspectionPoints)
                    {
                        //Called by AddCanvasObject
                        case 1:
                            ClearGridOneDataSet();
                            UpdateDataTable(GridOneDataSet, movedPointData);
                            break;
                        //Called by AddCanvasObject or RemoveCanvasObject.
                        case 2:
                            MoveOneOfInspectionPoints(movedPointData);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the grid's sort state into the point's own SortedColumns dictionary; nothing is
        /// returned. The copy is skipped if the point is unknown, the grid has no sorted columns,
        /// or the helper's sort-column key is among them. For example, A descending and B ascending
        /// are stored as {A: true, B: false}.
        /// </summary>
        public void GetGridSortedColumns(string pointName,SortedColumnsCollection gridSortedColumns)
        {
            Dictionary<string, bool> pointSortedColumns = GetPointSortedColumns(pointName);

            if (pointSortedColumns != null && gridSortedColumns != null && gridSortedColumns.Count > 0 && !gridSortedColumns.Exists(dataHelper.SortColumnKey))
            {
                // The stored order is replaced, not merged.
                pointSortedColumns.Clear();

                foreach (UltraGridColumn gridColumn in gridSortedColumns)
                {
                    bool sortedIndicator = false;

                    if (gridColumn.SortIndicator == SortIndicator.Descending)
                    {
                        sortedIndicator = true;
                    }

                    //If sort indicator is none, sorted indicator will be Ascending.
                    pointSortedColumns.Add(gridColumn.Key, sortedIndicator);
                }
            }
        }

        public void ClearPointSortedColumns(string pointName)
        {
            Dictionary<string, bool> pointSortedColumns = GetPointSortedColumns(pointName);

            if (pointSortedColumns != null && pointSortedColumns.Count > 0)
            {
                pointSortedColumns.Clear();
            }
        }

        /// <summary>
        /// Returns the point's own dictionary, not a copy, so GetGridSortedColumns and
        /// ClearPointSortedColumns change it directly. Returns null for an unknown name.
        /// </summary>
        public Dictionary<string, bool> GetPointSortedColumns(string pointName)
        {
            Dictionary<string, bool> result = null;
            int pointIndex = InspectionPoints.FindInspectionPointIndex(pointName);
            if (pointIndex >= 0)
            {
                InspectionPointData pointData = InspectionPoints[pointIndex];
                if (pointData != null)
                {
                    result = pointData.SortedColumns;
                }
            }

            return result;
        }

        /// <summary>
        /// The stream is stored both under the layout key and on the point. Points on the same
        /// channel with the same rename state share one key, so the last save for that key wins.
        /// </summary>
        public void SaveLayout(string pointName, MemoryStream memoryStream1)
        {
            int pointIndex = InspectionPoints.FindInspectionPointIndex(pointName);
            if (pointIndex >= 0)
            {
                InspectionPointData pointData = InspectionPoints[pointIndex];
                if (pointData != null)
                {
                    string key = GetLayoutKey(pointData);
                    if (layoutStreams.ContainsKey(key))
                    {
                        layoutStreams[key] = memoryStream1;
                    }
                    else
                    {
                        layoutStreams.Add(key, memoryStream1);
                    }

                    pointData.Layout = memoryStream1;
                }
            }
        }

        /// <summary>
        /// Each key becomes one file under the current DataflowID, so DataflowID must already be
        /// set when this runs.
        /// </summary>
        public void SaveLayouts()
        {
            foreach (string channelID in layoutStreams.Keys)
            {
                SaveLayoutToFile(channelID, layoutStreams[channelID]);
            }
        }

        public void ClearLayouts()
        {
            try
            {
                ClearLayoutFiles();
                // Any exception, including a failed file delete, is only logged, and the later
                // steps are skipped.
                PreservedColumns?.Clear();
                layoutStreams.Clear();
            }
            catch (Exception ex)
            {
                log.Error("Error clearing layouts.", ex);
            }
        }

        /// <summary>
        /// Checks the cache first, then the file on disk. A layout loaded from disk is not added to
        /// the cache. Returns null for an unknown point or when neither source has a layout.
        /// </summary>
        public MemoryStream GetLayout(string pointName)
        {
            MemoryStream result = null;
            int pointIndex = InspectionPoints.FindInspectionPointIndex(pointName);
            if (pointIndex >= 0)
            {
                InspectionPointData pointData = InspectionPoints[pointIndex];
                if (pointData != null)
                {
                    string key = GetLayoutKey(pointData);
                    if (layoutStreams.ContainsKey(key))
                    {
                        result = layoutStreams[key];
                    }
                    else
                    {
                        result = LoadLayoutFromFile(key);
                    }
                }
            }

            return result;
        }
        #endregion
        #region Private Methods
        private void HandleLocalFiles(WebServiceProxies.Dataflow.FileResource[] fileResources)
        {
            // A null or empty array means no files to deliver.
            if ((fileResources != null) && (fileResources.Length > 0))
            {
                LocalFileManager localFileManager = new LocalFileManager();
                // Converts the web-proxy FileResource array to the SAL data type that
                // LocalFileManager expects.
                SAL.DataTypes.FileResource[] fileResourceArray = ServiceFacade.Instance.ConvertArrayToOM(fileResources, typeof(WebServiceProxies.Dataflow.FileResource)) as SAL.DataTypes.FileResource[];
                // Processing errors are reported to both listeners, one showing a message and one
                // logging.
                IExceptionListener[] exceptionListeners = new IExceptionListener[] { new DisplayMessageExceptionListener(), new LogExceptionListener() };
                localFileManager.ProcessLocalFiles(fileResourceArray, exceptionListeners);
            }
        }

        private InspectionPointData AddInspectionPointData(ICanvasInspectionPoint canvasObject, IDataflowChannel dataflowChannel)
        {
            InspectionPointData inspectionPointData = null;
            // With the "as" cast, any canvas object that is not a CanvasInspectionPoint is stored
            // as a null point.
            CanvasInspectionPoint inspectionPoint = canvasObject as CanvasInspectionPoint;

            inspectionPointData = new InspectionPointData(){
                                                              InspectionPont = inspectionPoint ,
                                                              DataflowChannel = dataflowChannel
                                                          };
            InspectionPoints.Add(inspectionPointData);

            return inspectionPointData;
        }

        /// <summary>
        /// Called only when exactly two points exist. The fixed point is the other one: a moved
        /// index of 0 gives a fixed index of 1, and 1 gives 0. Table names show which grid held the
        /// moved point; if neither name matches, nothing changes.
        /// </summary>
        private void MoveOneOfInspectionPoints(InspectionPointData inspectionPointData)
        {
            string pointName = inspectionPointData.InspectionPointName;
            int movedIndex = InspectionPoints.IndexOf(inspectionPointData);
            int fixPointIndex = 0;
            if (movedIndex == 0)
            {
                fixPointIndex = 1;
            }

            if (pointName.Equals(GridOneTableName))
            {
                MoveFirstPoint(fixPointIndex, movedIndex, inspectionPointData);
            }
            else if (pointName.Equals(GridTwoTableName))
            {
                MoveSecondPoint(fixPointIndex, movedIndex, inspectionPointData);
            }
        }

        /// <summary>
        /// The moved point was in grid one. If it is now upstream of the fixed point, the fixed
        /// point's data is copied from grid two into grid one and the moved point refills grid two.
        /// Otherwise only grid one is refilled.
        /// </summary>
        private void MoveFirstPoint(int fixPointIndex, int movedIndex, InspectionPointData movedPointData)
        {
            if (InspectionPoints.IsPointUpstream(movedIndex, fixPointIndex))
            {
                GridOneDataSet = GridTwoDataSet.Copy();
                ClearGridTwoDataSet();

                UpdateDataTable(GridTwoDataSet, movedPointData);
                HasDownStream = true;
            }
            else
            {
                ClearGridOneDataSet();
                UpdateDataTable(GridOneDataSet, movedPointData);
                HasDownStream = InspectionPoints.IsPointUpstream(fixPointIndex, movedIndex);
            }
        }

        /// <summary>
        /// The moved point was in grid two. If the fixed point is upstream of it, the fixed point's
        /// data is copied from grid one into grid two and the moved point refills grid one.
        /// Otherwise only grid two is refilled.
        /// </summary>
        private void MoveSecondPoint(int fixPointIndex, int movedIndex, InspectionPointData movedPointData)
        {
            if (InspectionPoints.IsPointUpstream(fixPointIndex, movedIndex))
            {
                GridTwoDataSet = GridOneDataSet.Copy();
                ClearGridOneDataSet();

                UpdateDataTable(GridOneDataSet, movedPointData);
                HasDownStream = true;
            }
            else
            {
                HasDownStream = InspectionPoints.IsPointUpstream(movedIndex, fixPointIndex);
                ClearGridTwoDataSet();
                UpdateDataTable(GridTwoDataSet, movedPointData);
            }
        }

        /// <summary>
        /// Rebuilds the grids from the point list using the current instance data. Any count other
        /// than one or two leaves the grids unchanged.
        /// </summary>
        private void UpdateGridTable()
        {
            switch (NumInspectionPoints)
            {
                case 1:
                    ClearGridOneDataSet();
                    UpdateDataTable(GridOneDataSet, InspectionPoints[0]);
                    break;
                case 2:
                    InspectionPointData downStreamDataPoint = InspectionPoints[0];
                    InspectionPointData upStreamDataPoint = InspectionPoints[1];

                    // inspectionPoints assumes to be in order of down stream points to upstream points.
                    // Need to check the order, ensure GridOneDataSet shows down stream data, 
                    // and GridTwoDataSet shows the upstream data.
                    if (InspectionPoints.IsPointUpstream(0, 1))
                    {
                        downStreamDataPoint = InspectionPoints[1];
                        upStreamDataPoint = InspectionPoints[0];
                        HasDownStream = true;
                    }
                    else 
                    {
                        HasDownStream = InspectionPoints.IsPointUpstream(1, 0);
                    }

                    ClearGridOneDataSet();
                    ClearGridTwoDataSet();

                    UpdateDataTable(GridOneDataSet, downStreamDataPoint);
                    UpdateDataTable(GridTwoDataSet, upStreamDataPoint);
                    break;
            }
        }

        private void UpdateDataTable(DataSet gridDataSet, InspectionPointData inspectionPointData)
        {
            // The helper fills the table from the point's channel in the instance data.
            dataHelper.UpdateDataTable(gridDataSet, inspectionPointData, instanceData);
        }

        private void InitializeDataSet()
        {
            InitializeDataSet(true, true);
        }

        /// <summary>
        /// String comparisons in each table (sorting, filtering, Select) respect case. Table1 and
        /// Table2 are the names used until the helper fills a table.
        /// </summary>
        private void InitializeDataSet(bool clearDataSet1, bool clearDataSet2)
        {
            if (clearDataSet1)
            {
                GridOneDataSet = new DataSet();
                GridOneDataSet.CaseSensitive = true;
                DataTable gridOneDataTable = new DataTable("Table1");
                gridOneDataTable.CaseSensitive = true;
                GridOneDataSet.Tables.Add(gridOneDataTable);
            }

            if (clearDataSet2)
            {
                GridTwoDataSet = new DataSet();
                GridTwoDataSet.CaseSensitive = true;
                DataTable gridTwoDataTable = new DataTable("Table2");
                gridTwoDataTable.CaseSensitive = true;
                GridTwoDataSet.Tables.Add(gridTwoDataTable);
            }
        }

        private void ClearGridOneDataSet()
        {
            // A new DataSet replaces the old one rather than clearing it, so DataSets handed out
            // or copied earlier keep their contents.
            GridOneDataSet = null;
            InitializeDataSet(true, false);
        }

        private void ClearGridTwoDataSet()
        {
            GridTwoDataSet = null;
            InitializeDataSet(false, true);
        }

        /// <summary>
        /// Decompresses the gzip file in 64-byte chunks into a new MemoryStream, returned with its
        /// Position at the end. On error it logs and returns what it has: null if the failure came
        /// before the stream was created, otherwise the bytes read so far.
        /// </summary>
        private MemoryStream LoadLayoutFromFile(string dataflowChannelID)
        {
            MemoryStream result = null;
            try
            {
                string configFile = GetLayoutConfigPath(dataflowChannelID);
                if (File.Exists(configFile))
                {
                    result = new MemoryStream();
                    using (FileStream gridLayoutFileStream = new FileStream(configFile, FileMode.Open))
                    {
                        using (GZipStream compressorStream = new GZipStream(gridLayoutFileStream, CompressionMode.Decompress))
                        {
                            // Read returns 0 at the end of the compressed data, which ends the
                            // loop.
                            byte[] buffer = new byte[64];
                            int readBytes = -1;
                            readBytes = compressorStream.Read(buffer, 0, buffer.Length);
                            while (readBytes > 0)
                            {
                                result.Write(buffer, 0, readBytes);
                                readBytes = compressorStream.Read(buffer, 0, buffer.Length);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error loading grid layout from file.", ex);
            }

            return result;
        }

        private void SaveLayoutToFile(string key, MemoryStream memoryStream)
        {
            try
            {
                // FileMode.Create overwrites an existing layout file for the same key.
                using (FileStream gridLayoutFileStream = new FileStream(GetLayoutConfigPath(key), FileMode.Create))
                {
                    using (GZipStream compressorStream = new GZipStream(gridLayoutFileStream, CompressionMode.Compress))
                    {
                        // ToArray copies the whole buffer whatever the stream's Position is.
                        // Disposing the GZipStream before the file stream writes the final
                        // compressed block.
                        byte[] layoutBuffer = memoryStream.ToArray();
                        compressorStream.Write(layoutBuffer, 0, layoutBuffer.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error saving grid layout to file.", ex);
            }
        }

        private void ClearLayoutFiles()
        {
            // With DataflowID "DF1", the pattern matches files such as "DF1.ch7.layout.config" and
            // "DF1.ch7_postrename.layout.config". Directory.GetFiles throws if the folder is
            // missing, and ClearLayouts logs that.
            string[] toBeDeletedFiles = Directory.GetFiles(settingsPath, DataflowID + ".*.layout.config");
            foreach (string toBeDeletedFile in toBeDeletedFiles)
            {
                File.Delete(toBeDeletedFile);
            }
        }

        private string GetLayoutConfigPath(string key)
        {
            if (!Directory.Exists(settingsPath))
            {
                Directory.CreateDirectory(settingsPath);
            }

            // Example: DataflowID "DF1" and key "ch7" give "DF1.ch7.layout.config" inside
            // settingsPath.
            return Path.Combine(settingsPath, string.Format("{0}.{1}.layout.config", DataflowID, key));
        }

        private string GetLayoutKey(InspectionPointData inspectionPointData)
        {
            string layoutKey = inspectionPointData.DataflowChannelID;
            // Points with field renames get their own layout under "<channelID>_postrename",
            // separate from the unrenamed layout on the same channel.
            if (inspectionPointData.FieldRenames != null && inspectionPointData.FieldRenames.Count > 0)
            {
                layoutKey += "_postrename";
            }

            return layoutKey;
        }
        #endregion
    }
}
