using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using ActiveDatabaseSoftware.ActiveQueryBuilder;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource;
using Elvizo.IXNEDEX.Controls;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.VisualQueryBuilder.Properties;
using log4net;
using System.Windows.Forms;
using Exception = System.Exception;
using TreeView = System.Windows.Forms.TreeView;
using Resources = Elvizo.IXNEDEX.VisualQueryBuilder.Properties.Resources;
using Elvizo.IXNEDEX.CM;
using AutoSyntaxProvider = ActiveDatabaseSoftware.ActiveQueryBuilder.AutoSyntaxProvider;
using Field = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile.Field;
using FirebirdSyntaxProvider = ActiveDatabaseSoftware.ActiveQueryBuilder.FirebirdSyntaxProvider;
using InformixSyntaxProvider = ActiveDatabaseSoftware.ActiveQueryBuilder.InformixSyntaxProvider;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using MetadataItem = ActiveDatabaseSoftware.ActiveQueryBuilder.MetadataItem;
using MetadataField = ActiveDatabaseSoftware.ActiveQueryBuilder.MetadataField;
using MetadataNamespace = ActiveDatabaseSoftware.ActiveQueryBuilder.MetadataNamespace;
using MetadataObject = ActiveDatabaseSoftware.ActiveQueryBuilder.MetadataObject;
using MSAccessSyntaxProvider = ActiveDatabaseSoftware.ActiveQueryBuilder.MSAccessSyntaxProvider;
using MSSQLAzureSyntaxProvider = ActiveDatabaseSoftware.ActiveQueryBuilder.MSSQLAzureSyntaxProvider;
using MSSQLSyntaxProvider = ActiveDatabaseSoftware.ActiveQueryBuilder.MSSQLSyntaxProvider;
using MySQLSyntaxProvider = ActiveDatabaseSoftware.ActiveQueryBuilder.MySQLSyntaxProvider;
using OracleSyntaxProvider = ActiveDatabaseSoftware.ActiveQueryBuilder.OracleSyntaxProvider;
using PostgreSQLSyntaxProvider = ActiveDatabaseSoftware.ActiveQueryBuilder.PostgreSQLSyntaxProvider;
using QueryBuilder = ActiveDatabaseSoftware.ActiveQueryBuilder.QueryBuilder;
using VistaDBSyntaxProvider = ActiveDatabaseSoftware.ActiveQueryBuilder.VistaDBSyntaxProvider;
using DB2SyntaxProvider = ActiveDatabaseSoftware.ActiveQueryBuilder.DB2SyntaxProvider;
using SQL2003SyntaxProvider = ActiveDatabaseSoftware.ActiveQueryBuilder.SQL2003SyntaxProvider;
using SQL89SyntaxProvider = ActiveDatabaseSoftware.ActiveQueryBuilder.SQL89SyntaxProvider;
using SQLiteSyntaxProvider = ActiveDatabaseSoftware.ActiveQueryBuilder.SQLiteSyntaxProvider;
using SybaseSyntaxProvider = ActiveDatabaseSoftware.ActiveQueryBuilder.SybaseSyntaxProvider;
using SQL92SyntaxProvider = ActiveDatabaseSoftware.ActiveQueryBuilder.SQL92SyntaxProvider;
using GenericSyntaxProvider = ActiveDatabaseSoftware.ActiveQueryBuilder.GenericSyntaxProvider;
using TeradataSyntaxProvider = ActiveDatabaseSoftware.ActiveQueryBuilder.TeradataSyntaxProvider;
using DataSourceEntity = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceEntity;
using JdbcField = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.JdbcField;

namespace Elvizo.IXNEDEX.VisualQueryBuilder
{
    /// <summary>
    /// Summary description for VisualQueryBuilderControl.
    /// </summary>
    public class VisualQueryBuilderControl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private SQLTextEditor sqlTextEditor;
        private TreeView treeViewMetaData;
        private UltraDockManager ultraDockManagerVQB;
        private AutoHideControl _VisualQueryBuilderControlAutoHideControl;
        private UnpinnedTabArea _VisualQueryBuilderControlUnpinnedTabAreaBottom;
        private UnpinnedTabArea _VisualQueryBuilderControlUnpinnedTabAreaTop;
        private UnpinnedTabArea _VisualQueryBuilderControlUnpinnedTabAreaRight;
        private UnpinnedTabArea _VisualQueryBuilderControlUnpinnedTabAreaLeft;
        private WindowDockingArea windowDockingArea2;
        private DockableWindow dockableWindow2;
        private WindowDockingArea windowDockingArea1;
        private DockableWindow dockableWindow1;
        private ImageList imageListDBSchema;
        private PlainTextSQLBuilder plainTextSQLBuilder1;
        private QueryBuilder queryBuilder;
        private AutoSyntaxProvider autoSyntaxProvider1;
        private MSSQLSyntaxProvider mssqlSyntaxProvider1;
        private MSSQLAzureSyntaxProvider mssqlAzureSyntaxProvider1;
        private InformixSyntaxProvider informixSyntaxProvider1;
        private PostgreSQLSyntaxProvider postgreSQLSyntaxProvider1;
        private DB2SyntaxProvider dB2SyntaxProvider1;
        private FirebirdSyntaxProvider firebirdSyntaxProvider1;
        private MySQLSyntaxProvider mySQLSyntaxProvider1;
        private SQL2003SyntaxProvider sqL2003SyntaxProvider1;
        private SQL89SyntaxProvider sqL89SyntaxProvider1;
        private SQLiteSyntaxProvider sqLiteSyntaxProvider1;
        private SybaseSyntaxProvider sybaseSyntaxProvider1;
        private GenericSyntaxProvider genericSyntaxProvider1;
        private TeradataSyntaxProvider teradataSyntaxProvider1;
        private VistaDBSyntaxProvider vistaDBSyntaxProvider1;
        private MSAccessSyntaxProvider msAccessSyntaxProvider1;
        private OracleSyntaxProvider oracleSyntaxProvider1;
        private SQL92SyntaxProvider sqL92SyntaxProvider1;
        private static readonly ILog log = LogManager.GetLogger(typeof(VisualQueryBuilderControl));

        #region Class MemberVars

        // int
        private int dbType;
        private const string DBPATH_DELIM = "1B402C57-8301-447A-A94C-7B1D3AA6533C";
        private string[] connection_info;
        // string
        private const string TableIdentifier = "Table";
        private const string ViewIdentifier = "View";
        private const string SynonymIdentifier = "Synonym";
        private const string DummyNode = "DummyNode";
        private string dbPath = "";
        private string selectListStringQualified = "";
        private string whereClauseString = "";
        private string query = "";
        private string[] SelectAliasListArray;
        private string fromClause = "";
        private string tableNotFoundName = string.Empty;
        // enum
        private enum MetaDataInfo
        {
            MetaDataExists,
            MetaDataPartialyExists,
            NoMetaData
        }

        private enum TreeMeataDataLoadingOrder
        {
            Table,
            View,
            Synonym,
            SysTable
        }

        private struct EntityInfo
        {
            public string strEntityText;
            public string strEntityName;
        }
        //struct

        public struct SelectListStatistics
        {
            public string strDb;
            public string strSchema;
            public string strTable;
            public string strSelectColumnName;
            public string strSelectExpression;
            public string strSelectExpressionAlias;
            public string strFieldType;
            public string strFieldPrecision;
            public string strFieldScale;
        }//Array of above class - Holds selectList Columns for Query

        private SelectListStatistics[] structSelectListStatistics;
        // bool
        private bool bDBSupported = true;

        #endregion

        #region Class Properties

        public int getDBType()
        {
            return dbType;
        }

        public string getDbpath()
        {
            return dbPath;
        }

        public string getSelectListStringQualified()
        {
            return selectListStringQualified;
        }

        public string getWhereClauseString()
        {
            return whereClauseString;
        }

        public string SQLQuery
        {
            get
            {
                return query;
            }
            set
            {
                query = value;
            }
        }

        public string getSql()
        {
            return query;
        }

        public string getFromClause()
        {
            return fromClause;
        }

        public string[] getConnectioninfo()
        {
            return connection_info;
        }

        public string[] getSelectAliasListArray()
        {
            return SelectAliasListArray;
        }

        public bool isDBSupported()
        {
            return bDBSupported;
        }

        public SelectListStatistics[] getStructSelectListStatistics()
        {
            return structSelectListStatistics;
        }

        #endregion
        private Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.IPlugInContext Context;
        private Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.IDataSourceService dataSourceService;
        private bool fSchemaAsRoot = false;
        private UnionSubQuery unionSubQuery;
        private List<DataSourceItem> schemaList;

        public VisualQueryBuilderControl(string connectionName, string query, bool isLicensed, Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.IPlugInContext Context)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            connection_info = connectionName.Split(Resources.ConnectionInfoSplitter.ToCharArray());
            SetSyntaxProvider(connection_info[3].ToString());
            if (bDBSupported)
            {
                this.query = query;
                this.Context = Context;
                schemaList = GetSchemaObjects(connectionName, this.Context);
                AddSchemaObjectsToTree(schemaList);
                LoadDefaultDBName();
            }
        }

        private void clear()
        {
            dbType = 0;
            selectListStringQualified = string.Empty;
            whereClauseString = string.Empty;
            query = string.Empty;
            dbPath = string.Empty;
            fromClause = string.Empty;
        }

        public void UpdateMetaData(bool isLicensed, string strquery = "")
        {
            Cursor.Current = Cursors.WaitCursor;
            if (strquery != null)
            {
                query = strquery;
            }

            try
            {
                if (query != string.Empty)
                {
                    //Set SQL Query (to restore VQB object structures)
                    UpdateVQBWithNewQuery(query);

                    MetaDataInfo metaDataInfo = CheckMetaDataExists();
                    if (metaDataInfo == MetaDataInfo.MetaDataExists)
                    {
                        if (!LoadFields())
                        {
                            throw new Exception(Resources.MetaDataNotFound);
                        }
                    }
                    else if (metaDataInfo == MetaDataInfo.NoMetaData)
                    {
                        BuildDataBaseObjectsTree(schemaList);
                    }
                    else
                    {
                        if (!LoadFields())
                        {
                            throw new Exception(Resources.DatabaseTableNotFound + " - " + tableNotFoundName);
                        }
                    }
                    UpdateVQBWithNewQuery(query);
                }
                else
                {
                    UpdateVQBWithNewQuery(string.Empty);
                }

                if (!isLicensed) //Update AQB state only if license is not there
                {
                    UpdateAQBState();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void OnOK_Click(object sender, EventArgs e)
        {
            UpdateAQBState();
        }

        private void queryBuilder_SQLUpdated(object sender, EventArgs e)
        {
            //After user graphically creates sql via QB, update SQLTextEditor with the updated SQL
            sqlTextEditor.SqlText = queryBuilder.SQL;
        }

        private void treeViewMetaData_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            TreeNode selectedTreeNode = treeViewMetaData.SelectedNode;

            try
            {
                if (selectedTreeNode != null)
                {
                    if (selectedTreeNode.Parent == null) //Clicked on schema name
                    {
                        if ((selectedTreeNode.FirstNode == null) || (selectedTreeNode.FirstNode.Tag != null && selectedTreeNode.FirstNode.Tag.Equals(DummyNode)))
                        {
                            string entityPath = Resources.ForwardSlash + selectedTreeNode.Text;
                            EntityInfo[] strEntities = GetEntities(entityPath);
                            AddEntityObjectsToTree(strEntities, selectedTreeNode);
                            selectedTreeNode.Expand();
                        }
                    }

                    if (selectedTreeNode.Parent != null)
                    {
                        if ((selectedTreeNode.FirstNode == null) || (selectedTreeNode.FirstNode.Tag != null && selectedTreeNode.FirstNode.Tag.Equals(DummyNode)))
                        {
                            string strName = null;
                            string strSchema = null;
                            if (selectedTreeNode.Parent.Parent == null) //Clicked on table, view, synonym, system table root nodes
                            {
                                strName = selectedTreeNode.Name;
                                strSchema = selectedTreeNode.Parent.Text;
                                if (fSchemaAsRoot)
                                {
                                    strSchema = "*";
                                }
                                List<string> tables = GetDataBaseObject(strSchema, strName, selectedTreeNode.Text.Equals(Resources.ViewsIdentifier));
                                AddDataBaseObjectsToTree(tables, selectedTreeNode);
                                selectedTreeNode.Expand();
                            }
                            else if (selectedTreeNode.Parent != null && selectedTreeNode.Parent.Parent != null)
                            {
                                //Clicked on table, view or synonym field
                                var fldName = e.Node.Text;
                                //Adds the object visually in the queryBuilder associating it with its fields
                                DrawFieldObjects(selectedTreeNode.Parent.Parent.Text, fldName);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                CM.MessageBox.Show(Resources.MetaDataNotFound + Environment.NewLine + exc.Message);
                Cursor.Current = Cursors.Default;
            }
            //Repaint treeview bcoz entire tree nodes not getting redrawn.
            treeViewMetaData.Update();
            treeViewMetaData.Refresh();
            Cursor.Current = Cursors.Default;
        }

        private void AddSchemaObjectsToTree(List<DataSourceItem> schemaItems)
        {
            if (schemaItems == null)
            {
                return;
            }

            for (int i = 0; i < schemaItems.Count; i++)
            {
                DataSourceItem schemaItem = (DataSourceItem)schemaItems[i];
                //Creates Schema metadata. "TRUE" is to designate it as default schema
                if (schemaItem == null)
                {
                    continue;
                }
                queryBuilder.MetadataContainer.AddSchema(schemaItem.Name.TrimStart(Resources.ForwardSlash.ToCharArray())).Default = true;

                TreeNode connectNode = new TreeNode(schemaItem.Label);
                treeViewMetaData.ImageIndex = treeViewMetaData.ImageList.Images.IndexOfKey(imageListDBSchema.Images.Keys[0]);
                treeViewMetaData.SelectedImageIndex = treeViewMetaData.ImageList.Images.IndexOfKey(imageListDBSchema.Images.Keys[0]);
                connectNode.Nodes.Add(new TreeNode { Tag = DummyNode });
                treeViewMetaData.Nodes.Add(connectNode);
            }

            treeViewMetaData.Update();
            treeViewMetaData.Refresh();
        }

        private void CreateSchema(List<DataSourceItem> schemaList)
        {
            DataSourceItem item = new DataSourceItem();
            item.Label = "/*";
            item.Name = "*";
            item.Type = DataSourceItemType.SCHEMA;
            schemaList.Add(item);
        }

        private void AddEntityObjectsToTree(EntityInfo[] strEntities, TreeNode selectedTreeNode)
        {
            selectedTreeNode.Nodes.Clear();
            if (strEntities != null)
            {
                for (int i = 0; i < strEntities.Length; i++)
                {
                    TreeNode tableNameNode = new TreeNode(strEntities[i].strEntityText);
                    tableNameNode.Name = strEntities[i].strEntityName;
                    tableNameNode.ImageIndex = treeViewMetaData.ImageList.Images.IndexOfKey(imageListDBSchema.Images.Keys[3]);
                    tableNameNode.SelectedImageIndex = treeViewMetaData.ImageList.Images.IndexOfKey(imageListDBSchema.Images.Keys[3]);
                    tableNameNode.Nodes.Add(new TreeNode { Tag = DummyNode });
                    selectedTreeNode.Nodes.Add(tableNameNode);
                }
            }
            treeViewMetaData.Update(); //To recaliberate the widths of treeview
            treeViewMetaData.Refresh();
        }

        private void AddDataBaseObjectsToTree(string[] strDataBaseObject, TreeNode selectedTreeNode)
        {
            if (strDataBaseObject != null)
            {
                for (int i = 0; i < strDataBaseObject.Length; i++)
                {
                    if (!strDataBaseObject[i].Equals(string.Empty))
                    {
                        TreeNode connectNode = new TreeNode(strDataBaseObject[i]);
                        selectedTreeNode.Nodes.Add(connectNode);
                    }
                }
            }
            treeViewMetaData.Update(); //To recaliberate the widths of treeview
            treeViewMetaData.Refresh();
        }

        private void AddDataBaseObjectsToTree(List<string> strDataBaseObject, TreeNode selectedTreeNode)
        {
            selectedTreeNode.Nodes.Clear();
            if (strDataBaseObject != null)
            {
                for (int i = 0; i < strDataBaseObject.Count; i++)
                {
                    if (!strDataBaseObject[i].Equals(string.Empty))
                    {
                        TreeNode connectNode = new TreeNode(strDataBaseObject[i]);
                        connectNode.ImageIndex = this.treeViewMetaData.ImageList.Images.IndexOfKey(selectedTreeNode.Text);
                        connectNode.SelectedImageIndex = this.treeViewMetaData.ImageList.Images.IndexOfKey(selectedTreeNode.Text);
                        selectedTreeNode.Nodes.Add(connectNode);
                    }
                }
            }
            treeViewMetaData.Update(); //To recaliberate the widths of treeview
            treeViewMetaData.Refresh();
        }
        //Adds the added object visually in the queryBuilder associating it with it fields
        private void DrawFieldObjects(string strSchema, string strTableName, Point point = default(Point))
        {
            if (fSchemaAsRoot)
            {
                strSchema = "*";
            }
            //Retrieve the folder just created & thru this retrieve the fields
            MetadataItem itemMeta = queryBuilder.MetadataContainer.FindItem<MetadataNamespace>(strSchema).
                FindItem<MetadataItem>(GetQuotedString(strTableName));
            //If FieldCount is 0 for the object ie its not been loaded with its fields earlier; then load with its fields
            if (itemMeta != null && itemMeta.Items.Count == 0)
            {
                FillTableMetaData(strSchema, itemMeta);
            }
            if (fSchemaAsRoot)
            {
                AddObjectToQueryBuilder(GetQuotedString(strTableName), point);
            }
            else
            {
                AddObjectToQueryBuilder(GetQuotedString(strSchema) + "." + GetQuotedString(strTableName), point);
            }
        }

        private void BuildDataBaseObjectsTree(List<DataSourceItem> schemaList)
        {
            EntityInfo[] strEntities = null;
            bool isLoadTree = false;
            if (schemaList == null)
            {
                return;
            }
            try
            {
                if (schemaList.Count == treeViewMetaData.Nodes.Count)
                {
                    int count = 0;
                    foreach (TreeNode schemaNode in treeViewMetaData.Nodes)
                    {
                        strEntities = GetEntities(schemaList[count].Name);
                        if (schemaNode.FirstNode == null || (schemaNode.FirstNode.Tag != null && schemaNode.FirstNode.Tag.Equals(DummyNode)))
                        {
                            AddEntityObjectsToTree(strEntities, schemaNode);
                        }
                        count++;
                    }

                    for (int treeMeataDataLoadingOrder = 0; treeMeataDataLoadingOrder <= Enum.GetValues(typeof(TreeMeataDataLoadingOrder)).Length; treeMeataDataLoadingOrder++)
                    {
                        switch (treeMeataDataLoadingOrder)
                        {
                            case 0:
                                if (LoadTree(TreeMeataDataLoadingOrder.Table, strEntities) == true)
                                {
                                    isLoadTree = true;
                                }
                                break;
                            case 1:
                                if (LoadTree(TreeMeataDataLoadingOrder.View, strEntities) == true)
                                {
                                    isLoadTree = true;
                                }
                                break;
                            case 2:
                                if (LoadTree(TreeMeataDataLoadingOrder.Synonym, strEntities) == true)
                                {
                                    isLoadTree = true;
                                }
                                break;
                            case 3:
                                if (LoadTree(TreeMeataDataLoadingOrder.SysTable, strEntities) == true)
                                {
                                    isLoadTree = true;
                                }
                                break;
                        }
                        if (isLoadTree)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                throw new Exception(Resources.MetaDataNotFound + Environment.NewLine + exc.Message);
            }
            if (!isLoadTree)
            {
                throw new Exception(Resources.DatabaseTableNotFound + " - " + tableNotFoundName);
            }
        }

        private bool LoadTree(TreeMeataDataLoadingOrder iLevel, EntityInfo[] structEntities)
        {
            bool isFirsttime = true;
            int idxSel = 0;
            string strEntityName = string.Empty;
            string strSchema = string.Empty;
            bool foundTable = false;
            bool metasearchEmpty = false;
            foreach (TreeNode schemaNode in treeViewMetaData.Nodes)
            {
                if (isFirsttime)
                {
                    idxSel = GetIndexOfDBObject(iLevel, structEntities);
                    isFirsttime = false;
                }
                if (idxSel != -1)
                {
                    if (schemaNode != null)
                    {
                        TreeNode entityNode = null;
                        int count = -1;
                        foreach (TreeNode node in schemaNode.Nodes)
                        {
                            count++;
                            entityNode = node;
                            if (count == idxSel)
                            {
                                break;
                            }
                        }
                        if (count == idxSel)
                        {
                            strEntityName = entityNode.Name;
                            strSchema = schemaNode.Text;
                            if (fSchemaAsRoot)
                            {
                                strSchema = "*";
                            }
                            List<string> tables = GetDataBaseObject(strSchema, strEntityName, entityNode.Text.Equals(Resources.ViewsIdentifier));
                            if (tables != null && tables.Count > 0)
                            {
                                metasearchEmpty = false;
                                AddDataBaseObjectsToTree(tables, entityNode);
                                if (!LoadFields())
                                    continue;
                                schemaNode.Expand();
                                foundTable = true;
                                break;
                            }
                            else
                            {
                                metasearchEmpty = true;
                            }
                        }
                    }
                }
                else
                {
                    //no table found for realing the fields
                    foundTable = false;
                    break;
                }
            }//outer foreach
            if (!foundTable && metasearchEmpty)
            {
                foundTable = LoadFields();
            }
            return foundTable;
        }

        private int GetIndexOfDBObject(TreeMeataDataLoadingOrder iLevel, EntityInfo[] structEntities)
        {
            int retVal = -1;
            string strEntityText = string.Empty;
            switch (iLevel)
            {
                case TreeMeataDataLoadingOrder.Table:   //Look for Tables
                    strEntityText = Resources.TablesIdentifier;
                    break;
                case TreeMeataDataLoadingOrder.View:   //Look for Views
                    strEntityText = Resources.ViewsIdentifier;
                    break;
                case TreeMeataDataLoadingOrder.Synonym:   //Look for SYNONYM  
                    strEntityText = Resources.SynonymsIdentifier;
                    break;
                case TreeMeataDataLoadingOrder.SysTable:   //Look for System tables
                    strEntityText = Resources.SystemTableIdentifiers;
                    break;
            }
            for (int count = 0; count < structEntities.Length; count++)
            {
                if (structEntities[count].strEntityText.ToUpper().Equals(strEntityText.ToUpper()))
                {
                    retVal = count;
                    break;
                }
            }
            return retVal;
        }

        private List<DataSourceItem> FindDataSourceItems(string connectionName, string path, string filter, Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.IPlugInContext Context)
        {
            List<DataSourceItem> result = null;
            DataSourceAccess accessRequirement = DataSourceAccess.None;

            if (dataSourceService == null && Context != null)
            {
                dataSourceService = Context.GetInterface<IDataSourceService>();
            }
            if (dataSourceService != null)
            {
                result = dataSourceService.FindDataSourceItems(connectionName, path, filter, accessRequirement);
            }
            return result;
        }

        private List<DataSourceItem> GetSchemaObjects(string connectionInfo, Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.IPlugInContext Context)
        {
            List<DataSourceItem> schemaList = null;
            string[] connArray = connectionInfo.Split(Resources.ConnectionInfoSplitter.ToCharArray());
            string strCatalog = string.Empty;
            string strPath = string.Empty;
            try
            {
                schemaList = FindDataSourceItems(connArray[1].ToString(), strCatalog, strPath, Context);
            }
            catch (Exception exc)
            {
                log.Error("Meta data not found", exc);
                CM.MessageBox.ShowError(Resources.MetaDataNotFound, exc);
            }
            if (schemaList != null && schemaList.Count > 0)
            {
                if (schemaList[0].Type == DataSourceItemType.SCHEMA_AS_ROOT)
                {
                    fSchemaAsRoot = true;
                    queryBuilder.SQLGenerationOptions.ObjectPrefixSkipping = ObjectPrefixSkipping.Schemas;/*available-Schemas/System Tables*/
                    schemaList.Clear();
                    CreateSchema(schemaList);
                }
            }
            return schemaList;
        }

        private EntityInfo[] GetEntities(string strSchemaName)
        {
            EntityInfo[] structEntities = null;
            List<DataSourceItem> itemList = null;
            itemList = FindDataSourceItems(connection_info[1], strSchemaName, string.Empty, Context);
            if (itemList != null)
            {
                structEntities = new EntityInfo[itemList.Count];
                for (int i = 0; i < itemList.Count; i++)
                {
                    DataSourceItem item = (DataSourceItem)itemList[i];
                    structEntities[i].strEntityText = item.Label;
                    structEntities[i].strEntityName = item.Name;
                }
            }
            return structEntities;
        }

        private List<string> GetDataBaseObject(string schemaName, string strEntityName, bool isView)
        {
            List<string> dataBaseObjectList = new List<string>();
            List<DataSourceItem> itemList = null;

            itemList = FindDataSourceItems(connection_info[1], strEntityName, string.Empty, Context);
            if (itemList == null)
            {
                return null;
            }
            //Retrieve Schema that was created initially
            MetadataNamespace metaSchema = queryBuilder.MetadataContainer.FindItem<MetadataNamespace>(schemaName);

            for (int count = 0; count < itemList.Count; count++)
            {
                DataSourceItem item = itemList[count];
                if (item == null)
                {
                    continue;
                }

                if (metaSchema.FindItem<MetadataItem>(GetQuotedString(item.Label)) != null)
                {  /// do not recreate the metaItem
                    continue;
                }
                //Create a folder (Database) in the Schema object
                if (isView) /// Go for View 
                {
                    metaSchema.AddView(item.Label);
                }
                else ///Go for Tables & Syth Table
                {
                    metaSchema.AddTable(item.Label);
                    //Temp: To detect System tables
                    if (strEntityName.Contains("SYSTEM TABLE"))
                        //system tables from EQR always preceded with SYSTEM
                    {
                        queryBuilder.MetadataContainer.FindItem<MetadataObject>(item.Label).System = true;
                    }
                }
                dataBaseObjectList.Add(item.Label);
            }
            dataBaseObjectList.Sort();
            return dataBaseObjectList;
        }

        private string GetQuotedString(string str)
        {
            if (queryBuilder.SQLGenerationOptions.QuoteAllIdentifiers)
            {
                return queryBuilder.SyntaxProvider.GetQuoteBegin() + str + queryBuilder.SyntaxProvider.GetQuoteEnd();
            }
            return str;
        }

        private string GetQuotedString(string str, string strQuote)
        {
            return strQuote + str + strQuote;
        }

        private void FillTableMetaData(string strschema, MetadataItem objMetaDataItem)
        {
            if (objMetaDataItem.Items.Count > 0)
            {
                return;
            }

            string strQuery = "";
            DataSourceEntity entity = null;
            //If TYPE=Table, distinguish table and system table
            string strTypeText = "";
            if (TableIdentifier == objMetaDataItem.Type.ToString())
            {
                strTypeText = objMetaDataItem.System ? "SYSTEM TABLE" : TableIdentifier.ToUpper();
            }
            else if (ViewIdentifier == objMetaDataItem.Type.ToString())
            {
                strTypeText = ViewIdentifier.ToUpper();
            }
            else if (SynonymIdentifier == objMetaDataItem.Type.ToString())
            {
                strTypeText = SynonymIdentifier.ToUpper();
            }
            strQuery = Resources.ForwardSlash + strschema + Resources.ForwardSlash + strTypeText + Resources.ForwardSlash + objMetaDataItem.Name;
            //Remove " characters for designating schema as folder root
            string[] arrTemp = null;
            if (strQuery.IndexOf(Resources.DoubleQuote) > 0)
            {
                arrTemp = strQuery.Split(Resources.DoubleQuote.ToCharArray());
                strQuery = string.Empty;
                for (int count = 0; count < arrTemp.Length; count++)
                {
                    strQuery = strQuery + arrTemp[count];
                }
            }
            bool succeed = true;
            try
            {
                entity = dataSourceService.GetEntityMetaData(connection_info[1].ToString(), strQuery);
            }
            catch (Exception)
            {
                succeed = false;
                queryBuilder.MetadataContainer.Items.Remove(objMetaDataItem);
            }
            //Find out if the field exists
            if (succeed
                && entity != null)
            {
                //add fileds to meta data
                foreach (JdbcField jdbcField in entity.Fields)
                {
                    MetadataField itemField = objMetaDataItem.AddField(jdbcField.JdbcName);
                    itemField.PrimaryKey = jdbcField.PrimaryKey;
                    itemField.FieldType = this.convertSpectrumTypeToDBType(jdbcField.Type);//Spetctrum to AoD
                    itemField.Size = jdbcField.Width;
                    itemField.Precision = jdbcField.Width;
                    if (jdbcField.Type.Equals("unsupported"))
                    {
                        itemField.FieldTypeName = "unsupported";
                    }
                }
            }
        }

        private Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceEntity GetEntityMetaData(string connectionName, string path)
        {
            return dataSourceService.GetEntityMetaData(connectionName, path);
        }

        private bool LoadFields()
        {
            string strSchema = string.Empty;
            bool retVal = true;
            for (int count = 0; count < queryBuilder.QueryStatistics.UsedDatabaseObjects.Count; count++)
            {
                MetadataItem itemMeta = queryBuilder.MetadataContainer.FindItem<MetadataItem>(
                    queryBuilder.QueryStatistics.UsedDatabaseObjects[count].ObjectName.QualifiedNameWithQuotes);
                // If Object is not created or imported yet; report it as not found
                if (itemMeta == null)
                {
                    retVal = false;
                    tableNotFoundName = queryBuilder.QueryStatistics.UsedDatabaseObjects[count].ObjectName.QualifiedNameWithQuotes;
                    break;
                }
                else   //If not, just add the fields
                {
                    if (itemMeta.Items.Fields.Count == 0)
                    {
                        if (fSchemaAsRoot == true)
                        {
                            strSchema = "*";
                        }
                        else
                        {
                            strSchema = itemMeta.Schema.Name;
                        }
                        this.FillTableMetaData(strSchema, itemMeta);
                        this.FieldsAvailableInDb(itemMeta);
                    }
                    else
                    {
                        this.FieldsAvailableInDb(itemMeta);
                    }
                }
            }
            return retVal;
        }

        private bool FieldsAvailableInDb(MetadataItem mdi)
        {
            for (int count = 0; count < queryBuilder.QueryStatistics.OutputColumns.Count; count++)
            {
                string strObjectName = string.Empty;
                string strFldName = string.Empty;
                if (queryBuilder.QueryStatistics.OutputColumns[count].MetadataObject != null)
                {
                    strObjectName = queryBuilder.QueryStatistics.OutputColumns[count].MetadataObject.Name;
                    strFldName = queryBuilder.QueryStatistics.OutputColumns[count].FieldName;
                    if (string.Compare(strObjectName, mdi.Name, true) == 0   // Select list table name and meta data found table name are same
                        && mdi.Items.Fields.FindIndex(strFldName) == -1)
                    {
                        throw new Exception(Resources.DatabaseFieldNotFound + " - " + strFldName);
                    }
                }
            }
            return true;
        }

        private MetaDataInfo CheckMetaDataExists()
        {
            if (queryBuilder.QueryStatistics.UsedDatabaseObjects.Count > 0)
            {
                int count = 0;
                bool objectNotFound = false;
                for (int i = 0; i < queryBuilder.QueryStatistics.UsedDatabaseObjects.Count; i++)
                {
                    string strobjectName = queryBuilder.QueryStatistics.UsedDatabaseObjects[i].ObjectName.QualifiedNameWithoutQuotes;
                    if (queryBuilder.MetadataContainer.FindItem<MetadataObject>(strobjectName) != null)
                    {
                        count = count + 1;
                    }
                    else
                    {
                        objectNotFound = true;
                    }
                }
                if (count == queryBuilder.QueryStatistics.UsedDatabaseObjects.Count && objectNotFound == false)
                {
                    return MetaDataInfo.MetaDataExists;
                }
                else if ((count > 0) & (objectNotFound == true))
                {
                    return MetaDataInfo.MetaDataPartialyExists;
                }
                else
                {
                    return MetaDataInfo.NoMetaData;
                }
            }
            else
            {
                return MetaDataInfo.NoMetaData;
            }

        }

        private void UpdateVQBWithNewQuery(string strQuery)
        {
            // Update AQB with new user sql
            try
            {
                if (!string.IsNullOrEmpty(queryBuilder.SQL))
                {
                    queryBuilder.SQL = string.Empty; //Clear QBs Query
                }

                if (!string.IsNullOrEmpty(strQuery))
                {
                    queryBuilder.SQL = strQuery; //Set AQBs Query
                }

                //updating the sqlText editors text we prevent setting of Dirty flag that will trigger events which
                //could result in exceptions (infinite recursive loops of errors) if SQL is bad due to metadata errors, etc.
                sqlTextEditor.SqlText = queryBuilder.SQL;
            }
            catch (Exception ex)
            {
                if (queryBuilder.SyntaxProvider == mssqlSyntaxProvider1)
                {
                    try
                    {
                        try
                        {
                            SetSyntaxProviderServerVersion(MSSQLServerVersion.SQLServer2008, queryBuilder);
                            queryBuilder.SQL = strQuery; //Set AQBs Query
                            return;
                        }
                        catch (Exception e)
                        {
                            throw e;
                        }
                    }
                    finally
                    {
                        SetSyntaxProviderServerVersion(MSSQLServerVersion.Default, queryBuilder);
                    }
                }
                //Re-throw error so we can bubble it up to report at the appropriate method level
                throw ex;
            }
        }

        private void SetSyntaxProviderServerVersion(MSSQLServerVersion syntaxVersion, QueryBuilder objQueryBuilder)
        {
            if (mssqlSyntaxProvider1 != null)
            {
                mssqlSyntaxProvider1.ServerVersion = syntaxVersion;
                objQueryBuilder.SyntaxProvider = mssqlSyntaxProvider1;
            }

        }
        private void SetSyntaxProvider(string jdbcDriverName)
        {
            //Resultset driver types
            if (jdbcDriverName == Resources.OracleIdentifier)
            {
                queryBuilder.SyntaxProvider = oracleSyntaxProvider1;
            }
            else if (jdbcDriverName == Resources.SQLIdentifier)
            {
                queryBuilder.SyntaxProvider = mssqlSyntaxProvider1;
            }
            else if (jdbcDriverName == Resources.DB2Identifier)
            {
                queryBuilder.SyntaxProvider = dB2SyntaxProvider1;
            }
            else if (jdbcDriverName == Resources.SybaseIdentifier)
            {
                queryBuilder.SyntaxProvider = sybaseSyntaxProvider1;
                queryBuilder.SQLGenerationOptions.ObjectPrefixSkipping = ObjectPrefixSkipping.Qualifiers;
            }
            else if (jdbcDriverName == Resources.MySQLIdentifier)
            {
                queryBuilder.SyntaxProvider = mySQLSyntaxProvider1;
            }
            else if (jdbcDriverName == Resources.DerbyIdentifier)
            {
                queryBuilder.SyntaxProvider = dB2SyntaxProvider1;
            }
            else if (jdbcDriverName == Resources.InformixIdentifier)
            {
                queryBuilder.SyntaxProvider = informixSyntaxProvider1;
            }
            else if (jdbcDriverName == Resources.FirebirdIdentifier)
            {
                queryBuilder.SyntaxProvider = firebirdSyntaxProvider1;
            }
            else if (jdbcDriverName == Resources.MsAccessIdentifier)
            {
                queryBuilder.SyntaxProvider = msAccessSyntaxProvider1;
            }
            else if (jdbcDriverName == Resources.PostgreSQLIdentifier)
            {
                queryBuilder.SyntaxProvider = postgreSQLSyntaxProvider1;
            }
            else if (jdbcDriverName == Resources.MssqlAzureIdentifier)
            {
                queryBuilder.SyntaxProvider = mssqlAzureSyntaxProvider1;
            }
            else if (jdbcDriverName == Resources.VistaDBIdentifier)
            {
                queryBuilder.SyntaxProvider = vistaDBSyntaxProvider1;
            }
            else if (jdbcDriverName == Resources.HSQLIdentifier)
            {
                queryBuilder.SyntaxProvider = dB2SyntaxProvider1;/*Has Some Warning*/
                queryBuilder.SQLGenerationOptions.ObjectPrefixSkipping = ObjectPrefixSkipping.Schemas;/*can not open in AQB - Select-HSQL:Schema will not be shown,Show all items but append schema for selected items*/
            }
            else if (jdbcDriverName == Resources.TeradataIdentifier)
            {
                queryBuilder.SyntaxProvider = teradataSyntaxProvider1;
            }
            else
            {
                //Use GenericSyntaxProvider for unknown jdbc drivers

                //Set Identifier quotes based on value from database quoteIdentifier method (SingleNodeGetQuoteIdentifier)
                var quoteIdentifierStr = ServiceFacade.Instance.DataSourceService.getQuoteIdentifier(connection_info[1].ToString());

                genericSyntaxProvider1.AutoDetectServer = false;
                genericSyntaxProvider1.PreferredServer = GenericSyntaxServerType.Custom;
                queryBuilder.SQLGenerationOptions.QuoteAllIdentifiers = true;
                queryBuilder.SQLGenerationOptions.ObjectPrefixSkipping = ObjectPrefixSkipping.SchemasAndQualifiers;

                if (string.Equals(quoteIdentifierStr, "\"", StringComparison.Ordinal))
                {
                    genericSyntaxProvider1.CustomServerDescriptor.IdQuotes = GenericSyntaxIdentifierQuotes.DoubleQuoted;
                }
                else if (string.Equals(quoteIdentifierStr, "`", StringComparison.Ordinal))
                {
                    genericSyntaxProvider1.CustomServerDescriptor.IdQuotes = GenericSyntaxIdentifierQuotes.WithBacktick;
                }
                else if (string.Equals(quoteIdentifierStr, "[", StringComparison.Ordinal))
                {
                    genericSyntaxProvider1.CustomServerDescriptor.IdQuotes = GenericSyntaxIdentifierQuotes.WithBrackets;
                }
                else if (string.Equals(quoteIdentifierStr, " ", StringComparison.Ordinal))
                {
                    queryBuilder.SQLGenerationOptions.QuoteAllIdentifiers = false;
                }
                else
                {
                    queryBuilder.SQLGenerationOptions.QuoteAllIdentifiers = false;
                }

                queryBuilder.SyntaxProvider = genericSyntaxProvider1;
            }
            bDBSupported = true;
        }

        private void LoadDefaultDBName()
        {
            try
            {
                BaseSQLContext basecontext = new BaseSQLContext(queryBuilder.SQLContext);
                if ((queryBuilder.SyntaxProvider != oracleSyntaxProvider1) && (fSchemaAsRoot == false))
                {
                    //Parsed AST query object
                    AstToken defaultMSSQL_DB = new AstToken(basecontext, connection_info[0].ToString());
                    queryBuilder.MetadataContainer.AddDatabase(defaultMSSQL_DB.Token.ToString());
                }
            }
            catch (AstException astException)
            {
                throw new Exception(Resources.InternalSQLProcessingErrMsg + astException.Message);
            }
            catch (QueryBuilderException qbException)
            {
                throw new Exception(Resources.InternalSQLBuilderErrMsg + qbException.Message);
            }
        }

        /// <summary>
        /// Updates the passed AQB Object with the passed query.
        /// </summary>
        public void UpdateAQBState()
        {
            clear();
            query = queryBuilder.SQL;
            unionSubQuery = queryBuilder.Query.ActiveUnionSubquery;
            if (unionSubQuery != null)
            {
                selectListStringQualified = unionSubQuery.SelectListString;
                fromClause = unionSubQuery.FromClause.DataSourceName;
                whereClauseString = unionSubQuery.WhereClauseString;
                StatisticsDatabaseObjectList objStatDbObjList = queryBuilder.QueryStatistics.UsedDatabaseObjects;
                string strTypeText = string.Empty;
                for (int count = 0; count < objStatDbObjList.Count; count++)
                {
                    MetadataObject objMetaObject = objStatDbObjList[count].MetadataObject;
                    if (objMetaObject == null)
                    {
                        continue;
                    }

                    string strSchemaName = "";
                    string strMetaType = objMetaObject.Type.ToString();
                    strTypeText = Resources.ForwardSlash + objMetaObject.Schema.Name;
                    if (strMetaType == TableIdentifier)
                    {
                        strSchemaName = objMetaObject.System ? "SYSTEM TABLE" : "TABLE";
                    }
                    else if (strMetaType == ViewIdentifier)
                    {
                        strSchemaName = "VIEW";
                    }
                    else if (strMetaType == SynonymIdentifier)
                    {
                        strSchemaName = "SYNONYM";
                    }
                    strTypeText = strTypeText + Resources.ForwardSlash + strSchemaName + Resources.ForwardSlash + objMetaObject.Name;
                    dbPath = dbPath + strTypeText + (((objStatDbObjList.Count - count) == 1) ? "" : DBPATH_DELIM);
                }
            }
            if (query != "")
            {
                SetSelectListMetadata();
            }
        }

        private string convertDBTypeToSpectrumType(System.Data.DbType typeToConvert)
        {
            string strReturnType = "string";
            switch (typeToConvert)
            {
                case (System.Data.DbType.Int16):
                case (System.Data.DbType.Int32):
                case (System.Data.DbType.UInt16):
                case (System.Data.DbType.UInt32):
                    strReturnType = "integer";
                    break;
                case (System.Data.DbType.Int64):
                case (System.Data.DbType.UInt64): //Added UInt to accomodate Oracle types NUMBER(19) from systable usage
                    strReturnType = "long";
                    break;
                case (System.Data.DbType.Boolean):
                    strReturnType = "boolean";
                    break;
                case (System.Data.DbType.Decimal):
                    strReturnType = "bigdecimal";
                    break;
                case (System.Data.DbType.Double): //Added Double to accomodate Oracle types NUMBER
                    strReturnType = "double";
                    break;
                case (System.Data.DbType.DateTime):
                    strReturnType = "datetime";
                    break;
                case (System.Data.DbType.Date):
                    strReturnType = "date";
                    break;
                case (System.Data.DbType.Time):
                    strReturnType = "time";
                    break;
                case (System.Data.DbType.Binary):
                    strReturnType = "bytearray";
                    break;
            }
            return strReturnType;
        }

        private System.Data.DbType convertSpectrumTypeToDBType(string strSpectrumType)
        {
            System.Data.DbType strReturnType = System.Data.DbType.String;
            if (string.Compare(strSpectrumType, "boolean", true) == 0)
            {
                strReturnType = System.Data.DbType.Boolean;
            }
            else if (string.Compare(strSpectrumType, "double", true) == 0)
            {
                strReturnType = System.Data.DbType.Double;
            }
            else if (string.Compare(strSpectrumType, "float", true) == 0)
            {
                strReturnType = System.Data.DbType.Double;
            }
            else if (string.Compare(strSpectrumType, "integer", true) == 0)
            {
                strReturnType = System.Data.DbType.Int32;
            }
            else if (string.Compare(strSpectrumType, "long", true) == 0)
            {
                strReturnType = System.Data.DbType.Int64;
            }
            else if (string.Compare(strSpectrumType, "datetime", true) == 0)
            {
                strReturnType = System.Data.DbType.DateTime;
            }
            else if (string.Compare(strSpectrumType, "date", true) == 0)
            {
                strReturnType = System.Data.DbType.Date;
            }
            else if (string.Compare(strSpectrumType, "time", true) == 0)
            {
                strReturnType = System.Data.DbType.Time;
            }
            else if (string.Compare(strSpectrumType, "bigdecimal", true) == 0)
            {
                strReturnType = System.Data.DbType.Decimal;
            }
            else if (string.Compare(strSpectrumType, "bytearray", true) == 0)
            {
                strReturnType = System.Data.DbType.Binary;
            }
            return strReturnType;
        }

        private void SetSelectListMetadata()
        {
            string strDb = string.Empty;
            string strTable = string.Empty;
            string strSchema = string.Empty;
            string strFieldPrecision = "10";
            string strFieldScale = "0";
            int colCount = queryBuilder.QueryStatistics.OutputColumns.Count;
            StatisticsOutputColumnList objStatisticsOutputColumnListStatistics = queryBuilder.QueryStatistics.OutputColumns;
            structSelectListStatistics = new SelectListStatistics[colCount];
            for (int count = 0; count < colCount; count++)
            {
                strTable = string.Empty;
                structSelectListStatistics[count].strSelectColumnName = objStatisticsOutputColumnListStatistics[count].FieldName;
                structSelectListStatistics[count].strSelectExpression = objStatisticsOutputColumnListStatistics[count].Expression;
                string strAlias = string.Empty;
                if (objStatisticsOutputColumnListStatistics[count].ColumnAlias != string.Empty)
                {
                    strAlias = objStatisticsOutputColumnListStatistics[count].ColumnAlias.Trim(queryBuilder.SyntaxProvider.GetQuoteBegin().ToCharArray());
                    structSelectListStatistics[count].strSelectExpressionAlias = strAlias.Trim(queryBuilder.SyntaxProvider.GetQuoteEnd().ToCharArray());
                } //When unable to assoaicate a SL column to a Table (or when AST is not parsed well); set the Expression Column as the Column Name so MSO can have some data
                else
                {
                    structSelectListStatistics[count].strSelectExpressionAlias = objStatisticsOutputColumnListStatistics[count].ColumnName;
                }

                structSelectListStatistics[count].strFieldType = convertDBTypeToSpectrumType(objStatisticsOutputColumnListStatistics[count].FieldType);

                if (objStatisticsOutputColumnListStatistics[count].MetadataObject != null)
                {
                    strDb = "";
                    strTable = objStatisticsOutputColumnListStatistics[count].MetadataObject.Name;
                    strSchema = objStatisticsOutputColumnListStatistics[count].MetadataObject.Schema.Name;
                    if (objStatisticsOutputColumnListStatistics[count].MetadataField != null)
                    {
                        strFieldPrecision = objStatisticsOutputColumnListStatistics[count].MetadataField.Precision.ToString();
                        strFieldScale = objStatisticsOutputColumnListStatistics[count].MetadataField.Scale.ToString();

                        if (objStatisticsOutputColumnListStatistics[count].MetadataField.FieldTypeName != null && objStatisticsOutputColumnListStatistics[count].MetadataField.FieldTypeName.Equals("unsupported"))
                        {
                            structSelectListStatistics[count].strFieldType = "unsupported";
                        }
                    }
                    else
                    {
                        strFieldPrecision = "10";
                        strFieldScale = "0";
                        int fieldIndex = objStatisticsOutputColumnListStatistics[count].MetadataObject.Items.Fields.FindIndex(objStatisticsOutputColumnListStatistics[count].FieldName);
                        if (fieldIndex != -1)
                        {
                            MetadataField objField = objStatisticsOutputColumnListStatistics[count].MetadataObject.Items.Fields[fieldIndex];
                            strFieldPrecision = objField.Precision.ToString();
                            strFieldScale = objField.Scale.ToString();

                            if (objField.FieldTypeName != null && objField.FieldTypeName.Equals("unsupported"))
                            {
                                structSelectListStatistics[count].strFieldType = "unsupported";
                            }
                        }
                    }
                }
                else
                {
                    //Please IMPORTANT - Do not remove this, AQB can parse Expressions as Selected Column 
                    if (objStatisticsOutputColumnListStatistics[count].QueryColumnListItem != null
                        && objStatisticsOutputColumnListStatistics[count].QueryColumnListItem.Select)
                    {
                        structSelectListStatistics[count].strSelectColumnName = objStatisticsOutputColumnListStatistics[count].Expression;
                        if (objStatisticsOutputColumnListStatistics[count].ColumnAlias != string.Empty)
                        {
                            strAlias = objStatisticsOutputColumnListStatistics[count].ColumnAlias.Trim(queryBuilder.SyntaxProvider.GetQuoteBegin().ToCharArray());
                            structSelectListStatistics[count].strSelectExpressionAlias = strAlias.Trim(queryBuilder.SyntaxProvider.GetQuoteEnd().ToCharArray());
                        }
                        else
                        {
                            structSelectListStatistics[count].strSelectExpressionAlias = objStatisticsOutputColumnListStatistics[count].Expression;
                        }
                    }
                }
                structSelectListStatistics[count].strDb = strDb;
                structSelectListStatistics[count].strTable = strTable;
                structSelectListStatistics[count].strSchema = strSchema;
                structSelectListStatistics[count].strFieldPrecision = strFieldPrecision;
                structSelectListStatistics[count].strFieldScale = strFieldScale;

            }
        }

        private void queryBuilder_ValidateContextMenu(Control control, ControlOwner controlOwner, ContextMenuStrip menu)
        {
            menu.Items.Clear();
        }

        private void AddObjectToQueryBuilder(string strObjectName, Point point)
        {
            if (point != default(Point))
            {
                queryBuilder.ActiveSubQuery.ActiveUnionSubquery.AddObjectWithFKAt(strObjectName, point, "");
            }
            else
            {
                queryBuilder.ActiveSubQuery.ActiveUnionSubquery.AddObjectWithFK(strObjectName, "");
            }
        }

        private void sqlTextEditor_Validating(object sender, CancelEventArgs e)
        {
            //Update AQB with SQLTextEditor SQL if user updated SQL in the editor
            if (queryBuilder.SQL.CompareTo(sqlTextEditor.SqlText) != 0)
            {
                try
                {
                    queryBuilder.SQL = sqlTextEditor.SqlText;
                    UpdateMetaData(false, sqlTextEditor.SqlText);
                }
                catch (Exception ex)
                {
                    if (queryBuilder.SyntaxProvider == mssqlSyntaxProvider1)
                    {
                        try
                        {
                            SetSyntaxProviderServerVersion(MSSQLServerVersion.SQLServer2008, queryBuilder);
                            queryBuilder.SQL = sqlTextEditor.SqlText;
                        }
                        catch (Exception eNow)
                        {
                            CM.MessageBox.Show(eNow.Message + Environment.NewLine + ex.Message);
                        }
                        SetSyntaxProviderServerVersion(MSSQLServerVersion.Default, queryBuilder);
                    }
                    else
                    {
                        CM.MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        private void VisualQueryBuilderControl_Load(object sender, EventArgs e)
        {

            try
            {
                UpdateMetaData(true, query);
            }
            catch (Exception exc)
            {
                log.Error("Unable to build error message", exc);
                CM.MessageBox.ShowError(Resources.UnableToBuildErrMsg, exc);
            }
        }

        #region Drag and Drop methods

        private void queryBuilder_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetData(typeof(TreeNode)) is TreeNode treeNode)
            {
                DrawFieldObjects(treeNode.Parent.Parent.Text, treeNode.Text, new Point(e.X, e.Y));
            }
        }

        private void treeViewMetaData_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if ((e.Item as TreeNode)?.Parent?.Parent != null)
            {
                treeViewMetaData.DoDragDrop(e.Item, DragDropEffects.Copy);
            }
        }
        private void queryBuilder_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = e.AllowedEffect;
        }

        private void treeViewMetaData_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag != null && e.Node.Nodes[0].Tag.Equals(DummyNode))
            {
                treeViewMetaData.SelectedNode = e.Node;
                treeViewMetaData_NodeMouseDoubleClick(sender, null);
            }
        }

        #endregion

        #region IDispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion


        #region "Component Designer generated code"
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisualQueryBuilderControl));
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("3132da79-5139-4a1a-9033-b24212c5996d"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("a5a9e97d-c01b-41d3-82cd-7d059449307e"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("3132da79-5139-4a1a-9033-b24212c5996d"), -1);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, new System.Guid("1bb420ae-923d-4215-88b6-f1b292c047a9"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("07d46767-79dd-407c-9a3f-39e459fd675c"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("1bb420ae-923d-4215-88b6-f1b292c047a9"), -1);
            this.treeViewMetaData = new System.Windows.Forms.TreeView();
            this.imageListDBSchema = new System.Windows.Forms.ImageList(this.components);
            this.sqlTextEditor = new Elvizo.IXNEDEX.Controls.SQLTextEditor();
            this.ultraDockManagerVQB = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._VisualQueryBuilderControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._VisualQueryBuilderControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._VisualQueryBuilderControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._VisualQueryBuilderControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._VisualQueryBuilderControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.plainTextSQLBuilder1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.PlainTextSQLBuilder(this.components);
            this.queryBuilder = new ActiveDatabaseSoftware.ActiveQueryBuilder.QueryBuilder();
            this.autoSyntaxProvider1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.AutoSyntaxProvider(this.components);
            this.mssqlSyntaxProvider1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.MSSQLSyntaxProvider(this.components);
            this.mssqlAzureSyntaxProvider1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.MSSQLAzureSyntaxProvider(this.components);
            this.informixSyntaxProvider1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.InformixSyntaxProvider(this.components);
            this.postgreSQLSyntaxProvider1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.PostgreSQLSyntaxProvider(this.components);
            this.dB2SyntaxProvider1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.DB2SyntaxProvider(this.components);
            this.firebirdSyntaxProvider1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.FirebirdSyntaxProvider(this.components);
            this.mySQLSyntaxProvider1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.MySQLSyntaxProvider(this.components);
            this.sqL2003SyntaxProvider1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.SQL2003SyntaxProvider(this.components);
            this.sqL89SyntaxProvider1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.SQL89SyntaxProvider(this.components);
            this.sqLiteSyntaxProvider1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.SQLiteSyntaxProvider(this.components);
            this.sybaseSyntaxProvider1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.SybaseSyntaxProvider(this.components);
            this.genericSyntaxProvider1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.GenericSyntaxProvider(this.components);
            this.teradataSyntaxProvider1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.TeradataSyntaxProvider(this.components);
            this.vistaDBSyntaxProvider1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.VistaDBSyntaxProvider(this.components);
            this.msAccessSyntaxProvider1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.MSAccessSyntaxProvider(this.components);
            this.oracleSyntaxProvider1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.OracleSyntaxProvider(this.components);
            this.sqL92SyntaxProvider1 = new ActiveDatabaseSoftware.ActiveQueryBuilder.SQL92SyntaxProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.sqlTextEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManagerVQB)).BeginInit();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow2.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.windowDockingArea2.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewMetaData
            // 
            resources.ApplyResources(this.treeViewMetaData, "treeViewMetaData");
            this.treeViewMetaData.ImageList = this.imageListDBSchema;
            this.treeViewMetaData.Name = "treeViewMetaData";
            this.treeViewMetaData.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewMetaData_BeforeExpand);
            this.treeViewMetaData.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeViewMetaData_ItemDrag);
            this.treeViewMetaData.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewMetaData_NodeMouseDoubleClick);
            // 
            // imageListDBSchema
            // 
            this.imageListDBSchema.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDBSchema.ImageStream")));
            this.imageListDBSchema.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListDBSchema.Images.SetKeyName(0, "Schema");
            this.imageListDBSchema.Images.SetKeyName(1, "Views");
            this.imageListDBSchema.Images.SetKeyName(2, "Tables");
            this.imageListDBSchema.Images.SetKeyName(3, "Folder");
            this.imageListDBSchema.Images.SetKeyName(4, "System Tables");
            // 
            // sqlTextEditor
            // 
            this.sqlTextEditor.BackColor = System.Drawing.SystemColors.Control;
            this.sqlTextEditor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sqlTextEditor.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.sqlTextEditor, "sqlTextEditor");
            this.sqlTextEditor.MinimumSize = new System.Drawing.Size(2, 15);
            this.sqlTextEditor.Name = "sqlTextEditor";
            this.sqlTextEditor.ShowLineNumbers = false;
            this.sqlTextEditor.SqlText = "";
            this.sqlTextEditor.Validating += new System.ComponentModel.CancelEventHandler(this.sqlTextEditor_Validating);
            this.sqlTextEditor.WhereClauseOnly = false;
            // 
            // ultraDockManagerVQB
            // 
            this.ultraDockManagerVQB.CompressUnpinnedTabs = false;
            dockAreaPane1.DockedBefore = new System.Guid("1bb420ae-923d-4215-88b6-f1b292c047a9");
            dockableControlPane1.Control = this.treeViewMetaData;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(44, 86, 191, 487);
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(157, 651);
            dockableControlPane2.Control = this.sqlTextEditor;
            dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(400, 459, 306, 114);
            dockableControlPane2.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane2, "dockableControlPane2");
            dockAreaPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane2});
            dockAreaPane2.Size = new System.Drawing.Size(700, 117);
            this.ultraDockManagerVQB.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1,
            dockAreaPane2});
            this.ultraDockManagerVQB.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.TransparentWindow;
            this.ultraDockManagerVQB.HostControl = this;
            this.ultraDockManagerVQB.ShowCloseButton = false;
            this.ultraDockManagerVQB.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.SquareDockIndicators;
            // 
            // _VisualQueryBuilderControlUnpinnedTabAreaLeft
            // 
            resources.ApplyResources(this._VisualQueryBuilderControlUnpinnedTabAreaLeft, "_VisualQueryBuilderControlUnpinnedTabAreaLeft");
            this._VisualQueryBuilderControlUnpinnedTabAreaLeft.Name = "_VisualQueryBuilderControlUnpinnedTabAreaLeft";
            this._VisualQueryBuilderControlUnpinnedTabAreaLeft.Owner = this.ultraDockManagerVQB;
            // 
            // _VisualQueryBuilderControlUnpinnedTabAreaRight
            // 
            resources.ApplyResources(this._VisualQueryBuilderControlUnpinnedTabAreaRight, "_VisualQueryBuilderControlUnpinnedTabAreaRight");
            this._VisualQueryBuilderControlUnpinnedTabAreaRight.Name = "_VisualQueryBuilderControlUnpinnedTabAreaRight";
            this._VisualQueryBuilderControlUnpinnedTabAreaRight.Owner = this.ultraDockManagerVQB;
            // 
            // _VisualQueryBuilderControlUnpinnedTabAreaTop
            // 
            resources.ApplyResources(this._VisualQueryBuilderControlUnpinnedTabAreaTop, "_VisualQueryBuilderControlUnpinnedTabAreaTop");
            this._VisualQueryBuilderControlUnpinnedTabAreaTop.Name = "_VisualQueryBuilderControlUnpinnedTabAreaTop";
            this._VisualQueryBuilderControlUnpinnedTabAreaTop.Owner = this.ultraDockManagerVQB;
            // 
            // _VisualQueryBuilderControlUnpinnedTabAreaBottom
            // 
            resources.ApplyResources(this._VisualQueryBuilderControlUnpinnedTabAreaBottom, "_VisualQueryBuilderControlUnpinnedTabAreaBottom");
            this._VisualQueryBuilderControlUnpinnedTabAreaBottom.Name = "_VisualQueryBuilderControlUnpinnedTabAreaBottom";
            this._VisualQueryBuilderControlUnpinnedTabAreaBottom.Owner = this.ultraDockManagerVQB;
            // 
            // _VisualQueryBuilderControlAutoHideControl
            // 
            resources.ApplyResources(this._VisualQueryBuilderControlAutoHideControl, "_VisualQueryBuilderControlAutoHideControl");
            this._VisualQueryBuilderControlAutoHideControl.Name = "_VisualQueryBuilderControlAutoHideControl";
            this._VisualQueryBuilderControlAutoHideControl.Owner = this.ultraDockManagerVQB;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow2);
            resources.ApplyResources(this.windowDockingArea1, "windowDockingArea1");
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.ultraDockManagerVQB;
            // 
            // dockableWindow2
            // 
            this.dockableWindow2.Controls.Add(this.treeViewMetaData);
            resources.ApplyResources(this.dockableWindow2, "dockableWindow2");
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.ultraDockManagerVQB;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.sqlTextEditor);
            resources.ApplyResources(this.dockableWindow1, "dockableWindow1");
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.ultraDockManagerVQB;
            // 
            // windowDockingArea2
            // 
            this.windowDockingArea2.Controls.Add(this.dockableWindow1);
            resources.ApplyResources(this.windowDockingArea2, "windowDockingArea2");
            this.windowDockingArea2.Name = "windowDockingArea2";
            this.windowDockingArea2.Owner = this.ultraDockManagerVQB;
            // 
            // plainTextSQLBuilder1
            // 
            this.plainTextSQLBuilder1.DynamicIndents = false;
            this.plainTextSQLBuilder1.DynamicRightMargin = false;
            this.plainTextSQLBuilder1.ExpressionSubqueryFormat.FromClauseFormat.NewLineAfterDatasource = false;
            this.plainTextSQLBuilder1.ExpressionSubqueryFormat.MainPartsFromNewLine = false;
            // 
            // queryBuilder
            // 
            this.queryBuilder.AddObjectFormOptions.MinimumSize = ((System.Drawing.Size)(resources.GetObject("resource.MinimumSize")));
            this.queryBuilder.DatabaseSchemaTreeOptions.BackColor = System.Drawing.SystemColors.Window;
            this.queryBuilder.DatabaseSchemaTreeOptions.Font = ((System.Drawing.Font)(resources.GetObject("resource.Font")));
            this.queryBuilder.DatabaseSchemaTreeOptions.SearchBoxVisible = false;
            this.queryBuilder.DatabaseSchemaTreeOptions.ShowDescriptionTooltips = false;
            this.queryBuilder.DatabaseSchemaTreeOptions.TextColor = System.Drawing.SystemColors.WindowText;
            this.queryBuilder.DataSourceOptions.BackgroundColor = System.Drawing.SystemColors.Window;
            this.queryBuilder.DataSourceOptions.DescriptionColumnOptions.Color = System.Drawing.Color.LightBlue;
            this.queryBuilder.DataSourceOptions.FocusedBackgroundColor = System.Drawing.SystemColors.Window;
            this.queryBuilder.DataSourceOptions.Font = ((System.Drawing.Font)(resources.GetObject("resource.Font1")));
            this.queryBuilder.DataSourceOptions.MarkColumnOptions.PrimaryKeyIcon = ((System.Drawing.Image)(resources.GetObject("resource.PrimaryKeyIcon")));
            this.queryBuilder.DataSourceOptions.NameColumnOptions.Color = System.Drawing.SystemColors.WindowText;
            this.queryBuilder.DataSourceOptions.NameColumnOptions.PrimaryKeyColor = System.Drawing.SystemColors.WindowText;
            this.queryBuilder.DataSourceOptions.TypeColumnOptions.Color = System.Drawing.SystemColors.GrayText;
            this.queryBuilder.DesignPaneOptions.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.queryBuilder, "queryBuilder");
            this.queryBuilder.MetadataLoadingOptions.DisableAutomaticMetadataLoading = true;
            this.queryBuilder.MetadataStructureOptions.ProceduresFolderText = resources.GetString("resource.ProceduresFolderText");
            this.queryBuilder.MetadataStructureOptions.SynonymsFolderText = resources.GetString("resource.SynonymsFolderText");
            this.queryBuilder.MetadataStructureOptions.TablesFolderText = resources.GetString("resource.TablesFolderText");
            this.queryBuilder.MetadataStructureOptions.ViewsFolderText = resources.GetString("resource.ViewsFolderText");
            this.queryBuilder.Name = "queryBuilder";
            this.queryBuilder.OfflineMode = true;
            this.queryBuilder.PanesConfigurationOptions.LeftTreePaneVisible = false;
            this.queryBuilder.PanesConfigurationOptions.RightTreePaneVisible = false;
            this.queryBuilder.PanesConfigurationOptions.SubQueryTabsVisible = false;
            this.queryBuilder.PanesConfigurationOptions.UnionNavBarVisible = false;
            this.queryBuilder.QueryColumnListOptions.AlternateRowColor = System.Drawing.SystemColors.Window;
            this.queryBuilder.QueryColumnListOptions.BackColor = System.Drawing.SystemColors.Window;
            this.queryBuilder.QueryColumnListOptions.EmptySpaceColor = System.Drawing.SystemColors.ControlDark;
            this.queryBuilder.QueryColumnListOptions.Font = ((System.Drawing.Font)(resources.GetObject("resource.Font2")));
            this.queryBuilder.QueryColumnListOptions.InitialOrColumnsCount = 1;
            this.queryBuilder.QueryColumnListOptions.TextColor = System.Drawing.SystemColors.WindowText;
            this.queryBuilder.QueryStructureTreeOptions.BackColor = System.Drawing.SystemColors.Window;
            this.queryBuilder.QueryStructureTreeOptions.Font = ((System.Drawing.Font)(resources.GetObject("resource.Font3")));
            this.queryBuilder.QueryStructureTreeOptions.QueriesImageIndex = 17;
            this.queryBuilder.QueryStructureTreeOptions.TextColor = System.Drawing.SystemColors.WindowText;
            this.queryBuilder.SQLGenerationOptions.ObjectPrefixSkipping = ActiveDatabaseSoftware.ActiveQueryBuilder.ObjectPrefixSkipping.Qualifiers;
            this.queryBuilder.SQLGenerationOptions.QuoteAllIdentifiers = true;
            this.queryBuilder.ValidateContextMenu += new ActiveDatabaseSoftware.ActiveQueryBuilder.PopupMenuEventHandler(this.queryBuilder_ValidateContextMenu);
            this.queryBuilder.SQLUpdated += new System.EventHandler(this.queryBuilder_SQLUpdated);
            this.queryBuilder.DragDrop += new System.Windows.Forms.DragEventHandler(this.queryBuilder_DragDrop);
            this.queryBuilder.DragOver += new System.Windows.Forms.DragEventHandler(this.queryBuilder_DragOver);
            // 
            // autoSyntaxProvider1
            // 
            this.autoSyntaxProvider1.IdentCaseSens = ActiveDatabaseSoftware.ActiveQueryBuilder.IdentCaseSensitivity.AlwaysInsensitive;
            // 
            // informixSyntaxProvider1
            // 
            this.informixSyntaxProvider1.ServerVersion = ActiveDatabaseSoftware.ActiveQueryBuilder.InformixVersion.Advanced;
            // 
            // postgreSQLSyntaxProvider1
            // 
            this.postgreSQLSyntaxProvider1.ComparisonOperators = ((System.Collections.Generic.List<string>)(resources.GetObject("postgreSQLSyntaxProvider1.ComparisonOperators")));
            // 
            // mySQLSyntaxProvider1
            // 
            this.mySQLSyntaxProvider1.ServerVersionInt = 50200;
            // 
            // msAccessSyntaxProvider1
            // 
            this.msAccessSyntaxProvider1.IdentCaseSens = ActiveDatabaseSoftware.ActiveQueryBuilder.IdentCaseSensitivity.AlwaysInsensitive;
            // 
            // oracleSyntaxProvider1
            // 
            this.oracleSyntaxProvider1.ServerVersion = ActiveDatabaseSoftware.ActiveQueryBuilder.OracleServerVersion.Oracle10G;
            // 
            // VisualQueryBuilderControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._VisualQueryBuilderControlAutoHideControl);
            this.Controls.Add(this.queryBuilder);
            this.Controls.Add(this.windowDockingArea2);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this._VisualQueryBuilderControlUnpinnedTabAreaTop);
            this.Controls.Add(this._VisualQueryBuilderControlUnpinnedTabAreaBottom);
            this.Controls.Add(this._VisualQueryBuilderControlUnpinnedTabAreaLeft);
            this.Controls.Add(this._VisualQueryBuilderControlUnpinnedTabAreaRight);
            this.MaximumSize = new System.Drawing.Size(1920, 1080);
            this.MinimumSize = new System.Drawing.Size(862, 651);
            this.Name = "VisualQueryBuilderControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.VisualQueryBuilderControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.sqlTextEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManagerVQB)).EndInit();
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow2.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.windowDockingArea2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }

}
