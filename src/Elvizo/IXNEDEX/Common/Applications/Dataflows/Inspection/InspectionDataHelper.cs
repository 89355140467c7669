namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;

    using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Data;

    using Elvizo.IXNEDEX.Dataflows;
    using Elvizo.IXNEDEX.Dataflows.Channels;
    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
    using Elvizo.IXNEDEX.Dataflows.Fields;
    using Elvizo.IXNEDEX.WebServiceProxies.Dataflow;

    /// <summary>
    /// Converts dataflow records into grid data: DataMap arrays for inspection, or a DataSet whose
    /// first table holds the top-level records and whose further tables hold nested records, linked
    /// to their parents through integer index columns.
    /// </summary>
    public class InspectionDataHelper
    {
        /// <summary>
        /// Column holding each record's correlation array. Every table gets this column, and
        /// RemoveOldColumns never drops it.
        /// </summary>
        public string Correlationkey = "InternalCorrelationKey";

        /// <summary>
        /// Integer column added only to the first table. PopulateData writes the same value into
        /// every row, so any ordering it gives comes from values written later.
        /// </summary>
        public string SortColumnKey = "InternalSortingKey";

        /// <summary>
        /// This string constant is the keyprefix given to the index column in the datatable this is required
        /// for setting up relationtable between parent and child tables
        /// </summary>
        private const string indexKey = "InternalIndexKey";

        /// <summary>
        ///  This constant is used to set relation name between a parent and child table for generating a dataset
        /// </summary>
        private const string relationPrefix = "Relation";

        /// <summary>
        /// this is the default key for the base datatable in our dataSet
        /// </summary>
        private const string defaultKey = "default";

        /// <summary>
        /// This method parses instanceData file to extract and returns the correct inspection data model indexed by passede dataflowChannelID
        /// </summary>
        /// <param name="dataflowChannelID">Dataflow Channel-ID</param>
        /// <param name="instanceData">The structure representing data. This data, traditionally, provided by DataFlow Engine as a result of execution</param>
        /// <returns>The models of input or output data presented as list</returns>
        public Elvizo.IXNEDEX.WebServiceProxies.Dataflow.DataMap[] GetInspectionData(string dataflowChannelID, dataflow_data instanceData, IList fieldList)
        {
            // Takes the post-transform maps of the first channel whose id matches. If no channel
            // matches, the result is null and the overload below returns null.
            var filteredResult =
                instanceData.channels.Where(data => data.id.Equals(dataflowChannelID))
                    .Select(data => data.post_transform_data_maps)
                    .FirstOrDefault();
            return this.GetInspectionData(filteredResult, fieldList);
        }

        /// <summary>
        /// this method returns the array of DataMaps based on the arrayy of data_Maps for a partiuclar dataflowChannelID
        /// </summary>
        /// <param name="dataMaps">an array of data_Map for a given dataflowChannelID</param>
        /// <param name="fieldList">fields and their types in the field list</param>
        /// <returns> returns an array of DataMap corresponding to the given data_Map array</returns>
        private Elvizo.IXNEDEX.WebServiceProxies.Dataflow.DataMap[] GetInspectionData(ICollection<data_map> dataMaps, IList fieldList)
        {
            // The result array is sized to the full count, but null maps are skipped without a
            // slot. With three maps where the second is null, slots 0 and 1 are filled and slot 2
            // stays null.
            var i = 0;
            Elvizo.IXNEDEX.WebServiceProxies.Dataflow.DataMap[] inspectionDataMap = null;
            if (dataMaps != null)
            {
                inspectionDataMap = new Elvizo.IXNEDEX.WebServiceProxies.Dataflow.DataMap[dataMaps.Count];
                foreach (var dataMap in dataMaps)
                {
                    if (dataMap != null)
                    {
                        Elvizo.IXNEDEX.WebServiceProxies.Dataflow.DataMap inspectionMap = this.GetInspectionDataMap(dataMap, fieldList);
                        inspectionDataMap[i++] = inspectionMap;
                    }
                }
            }

            return inspectionDataMap;

        }

        /// <summary>
        /// this method returns a DataMap based on the data_Map passed to it
        /// </summary>
        /// <param name="dataMap">a data_Map that would be used to create and return a DataMap</param>
        /// <param name="fieldList">fields and their types in the field list</param>
        /// <returns>DataMap</returns>
        private DataMap GetInspectionDataMap(data_map dataMap, IList fieldList)
        {
            // Each field becomes one entry in the same position. A field whose Item is neither a
            // string nor items keeps a null Item.
            var dataFields = dataMap.fields;
            var inspectionDataEntries = new DataEntry[dataFields.Length];
            var i = 0;
            foreach (var field in dataFields)
            {
                var dataEntry = new DataEntry { name = field.name };
                var dataMapObject = field.Item;
                // String values are typed through the matching IField, looked up by exact,
                // case-sensitive name. The first match in fieldList wins.
                if (dataMapObject is string)
                {
                    var localfield = field;
                    Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.IField item =
                        fieldList.Cast<Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.IField>().FirstOrDefault(f => localfield.name == f.Name);

                    // Create DataEntryItem based on Type of field
                    if (null != item && item.FieldType is SimpleFieldType)
                    {
                        var simpleFieldType = item.FieldType as SimpleFieldType;
                        dataEntry.Item = FieldValueHelper.GetDataEntryItem(field.Item, simpleFieldType);
                    }
                    else
                    {
                        // Fields which were not found in fieldList or Complex/Structure fields are considered to be String.
                        dataEntry.Item = new StringValue { value = field.Item as string };
                    }
                }
                else if (dataMapObject is items)
                {
                    var theItems = this.GetInspectionDataItems(dataMapObject as items, fieldList);
                    dataEntry.Item = theItems;
                }

                inspectionDataEntries[i++] = dataEntry;
            }

            return new DataMap { data_entries = inspectionDataEntries };
        }


        /// <summary>
        /// this method returns a DataFlow List corresponding to the given items
        /// </summary>
        /// <param name="theItems">the items for which List is created and returned</param>
        /// <returns>a List corresponding to the items</returns>
        private List GetInspectionDataItems(items theItems, IList fieldList)
        {
            // Returns null unless the first element is a data_map. When it is, any later elements
            // that are not data_maps are silently dropped by OfType.
            List inspectionItems = null;
            var itemsObjects = theItems.Items;
            if (itemsObjects.Length > 0 && itemsObjects[0] is data_map)
            {
                inspectionItems = new List
                {
                    Items =
                        itemsObjects.OfType<data_map>()
                            .Select(dataMapItem => this.GetInspectionDataMap(dataMapItem, fieldList))
                            .ToArray()
                };
            }

            return inspectionItems;
        }

        /// <summary>
        /// this method updates the dataTable with Schema and data to be disaplyed in the GUI grid
        /// </summary>
        /// <param name="gridDataSet"></param>
        /// <param name="inspectionPointData"></param>
        /// <param name="instanceData"></param>
        public void UpdateDataTable(DataSet gridDataSet, InspectionPointData inspectionPointData, dataflow_data instanceData)
        {
            // Order matters here: columns are built first, then the sort column, then child tables
            // and relations, and rows come last, because relations and row filling look up columns
            // by name.
            data_map[] dataMaps = this.GetCollectionData(inspectionPointData, instanceData);
            if (dataMaps != null)
            {
                //Getting undulated values from fieldsList
                Dictionary<string, InspectionFieldInfo> allFieldsTable = inspectionPointData.GetAllFieldNames(dataMaps);

                //Create table and columns
                List<string> fieldNamesList = allFieldsTable[inspectionPointData.TopLevelFieldDefaultKey].ChildFieldNames;
                // The top table is keyed only by the bare index column. Each child table adds its
                // own index and its ancestors' indexes through GetIndexNames.
                var indexDispNameList = new List<string>();
                indexDispNameList.Add(indexKey);
                CreateSchema(gridDataSet.Tables[0], fieldNamesList, allFieldsTable, indexDispNameList);
                this.CreateAutoSortingColumns(gridDataSet);
                // Based on hierarchical relations fields create more inner data tables each with a correct parent-child relationship
                this.CreateChildSchema(gridDataSet, allFieldsTable);

                // Fill Grid data in Grid dataTable
                this.PopulateData(gridDataSet, dataMaps, inspectionPointData);
            }
            else
            {
                // With no data for the channel, the tables are kept and only their columns are
                // cleared.
                foreach (DataTable table in gridDataSet.Tables)
                {
                    table.Columns.Clear();
                }
            }

            // The first table is renamed after the inspection point on every call, so child-table
            // lookups must never depend on the first table's name.
            if (gridDataSet.Tables.Count > 0)
            {
                // This helps in display GroupBox caption of the grid
                gridDataSet.Tables[0].TableName = inspectionPointData.InspectionPointName;
            }
        }

        /// <summary>
        /// Get collection of data_maps based on channelId/dataFlowChannelId/dataFlowChannelNumber
        /// </summary>
        /// <param name="inspectionPointData"></param>
        /// <param name="instanceData"></param>
        /// <returns>collection of data_maps</returns>
        private data_map[] GetCollectionData(InspectionPointData inspectionPointData, dataflow_data instanceData)
        {
            // The loop does not stop at the first match, so when several channels share the id,
            // the last one wins. Returns null when none match.
            data_map[] dataMaps = null;
            // GetInspection data map for the given dataflow channel
            foreach (channel dataE in instanceData.channels)
            {
                if (dataE.id.Equals(inspectionPointData.DataflowChannelID))
                {
                    dataMaps = inspectionPointData.IsAfterMapping ? dataE.post_transform_data_maps : dataE.pre_transform_data_maps;
                }
            }

            return dataMaps;
        }

        /// <summary>
        /// this method creates the schema that it would use to fill the given datatable
        /// </summary>
        /// <param name="table">the table that would be filled with correct schema</param>
        /// <param name="fieldNamesList">the names of fields for which the schema needs to be generated</param>
        /// <param name="allFieldsTable">Dictionary containing hierarchical fields to be created</param>
        private void CreateSchema(DataTable table, ICollection<string> fieldNamesList, Dictionary<string, InspectionFieldInfo> allFieldsTable, IEnumerable<string> indexName)
        {
            // Old data columns are removed before the correlation and index columns are ensured.
            // IsColumnObsolete keeps those columns, so reused tables keep them and their values.
            CreateDataColumns(table, fieldNamesList, allFieldsTable, indexName);
            this.CreateCorrelationColumns(table.Columns);

            //Create index columns if not already
            foreach (string name in indexName)
            {
                CreateIndexColumns(table.Columns, name);
            }
        }


        /// <summary>
        /// this method creates the child tables and their relations for all hierarchical fields
        /// </summary>
        /// <param name="gridDataSet"></param>
        /// <param name="allFieldsTable"></param>
        private void CreateChildSchema(DataSet gridDataSet, Dictionary<string, InspectionFieldInfo> allFieldsTable)
        {
            // Every key except the default one names a child table. Tables that already exist are
            // reused, so their schema is updated in place rather than rebuilt.
            foreach (KeyValuePair<string, InspectionFieldInfo> kvPair in allFieldsTable)
            {
                var tableName = kvPair.Key;
                // Skip default key
                if (!tableName.Equals(defaultKey))
                {
                    DataTable childTable;
                    if (gridDataSet.Tables.Contains(tableName))
                    {
                        childTable = gridDataSet.Tables[tableName];
                    }
                    else
                    {
                        childTable = new DataTable(tableName);
                        gridDataSet.Tables.Add(childTable);

                    }

                    DataColumnCollection childTableColumnsCollection = childTable.Columns;
                    var hierarchicalField = kvPair.Value;
                    // Index names run from this table's own index, through its ancestors, to the
                    // bare top-level index. The same list drives both the schema and the relation
                    // columns.
                    IEnumerable<string> indexes = GetIndexNames(hierarchicalField.ParentField, tableName, allFieldsTable);
                    CreateSchema(childTable, hierarchicalField.ChildFieldNames, allFieldsTable, indexes);
                    // Create a data relationship table between child and parent tables:
                    CreateDataRelations(gridDataSet, tableName, hierarchicalField.ParentField, indexes, childTableColumnsCollection);

                }
            }
        }

        /// <summary>
        /// this method creates a column in the column collection 
        /// </summary>
        /// <param name="columns"> all of the columns in the table</param>
        private void CreateCorrelationColumns(DataColumnCollection columns)
        {
            if (!columns.Contains(this.Correlationkey))
            {
                var correlationDataColumn = new DataColumn(this.Correlationkey, typeof(correlation[]));
                columns.Add(correlationDataColumn);
            }
        }

        /// <summary>
        /// this method creates a column in the column collection 
        /// </summary>
        /// <param name="gridDataSet">the data set whose first table gets the column</param>
        private void CreateAutoSortingColumns(DataSet gridDataSet)
        {
            DataColumnCollection columns = gridDataSet.Tables[0].Columns;
            if (!columns.Contains(this.SortColumnKey))
            {
                // The column is added only when missing, so an existing column of any type is left
                // unchanged.
                var correlationDataColumn = new DataColumn(this.SortColumnKey, System.Type.GetType("System.Int32"));
                columns.Add(correlationDataColumn);
            }
        }


        /// <summary>
        /// this method creates a index column in the column collection 
        /// </summary>
        /// <param name="columns"> all of the columns in the table</param>
        private void CreateIndexColumns(DataColumnCollection columns, string indexName)
        {
            if (!columns.Contains(indexName))
            {
                DataColumn indexDataColumn = new DataColumn(indexName, System.Type.GetType("System.Int32"));
                columns.Add(indexDataColumn);
            }
        }

        /// <summary>
        /// this method creates column with respect to the fieldsList passed
        /// </summary>
        /// <param name="table">the table to which new columns should be added to as a schem</param>
        /// <param name="fieldNamesList"> the field names for which columns should be created</param>
        /// <param name="allFieldsTable">Dictionary containing hierarchical fields to be created</param>
        /// <param name="indexName"></param>
        private void CreateDataColumns(DataTable table, ICollection<string> fieldNamesList, Dictionary<string, InspectionFieldInfo> allFieldsTable, IEnumerable<string> indexName)
        {
            this.RemoveOldColumns(table, fieldNamesList, allFieldsTable, indexName);
            this.AddNewColumns(table, fieldNamesList, allFieldsTable);
        }

        /// <summary>
        /// Removes columns which are no longer required in the datatable
        /// </summary>
        /// <param name="table">table to remove columns from</param>
        /// <param name="fieldNamesList">list of fields which should not be removed</param>
        /// <param name="allFieldsTable">Dictionary containing hierarchical fields to be created</param>
        /// <param name="indexName"></param>
        private void RemoveOldColumns(DataTable table, ICollection<string> fieldNamesList, Dictionary<string, InspectionFieldInfo> allFieldsTable, IEnumerable<string> indexName)
        {
            var columns = table.Columns;

            // The query is materialised before anything is removed, because removing columns while
            // enumerating the live collection would throw.
            var removeList = from DataColumn column in columns
                             where this.IsColumnObsolete(column, fieldNamesList, allFieldsTable, indexName)
                             select column;

            var removeListCopy = removeList.ToList();
            foreach (var column in removeListCopy)
            {
                columns.Remove(column);
            }
        }

        /// <summary>
        /// determines if a column is old or no longer needed to be present in the datatable
        /// </summary>
        /// <param name="column">the column to be teste</param>
        /// <param name="fieldNamesList">the list of field names against which column would be tested</param>
        /// <param name="allFieldsTable">Dictionary containing hierarchical fields to be created</param>
        /// <param name="indexName"></param>
        /// <returns></returns>
        private bool IsColumnObsolete(DataColumn column, ICollection<string> fieldNamesList, Dictionary<string, InspectionFieldInfo> allFieldsTable, IEnumerable<string> indexName)
        {
            var isObsolete = true;
            string columnName = column.ColumnName;
            // Correlation, sort and index columns are always kept. For any other column, a type of
            // items survives only while its name is still a key in allFieldsTable, so a field that
            // stops being hierarchical loses its old column.
            if (columnName.Equals(this.Correlationkey) || columnName.Equals(this.SortColumnKey))
            {
                isObsolete = false;
            }
            else
            {
                foreach (string name in indexName)
                {
                    if (name.Equals(columnName))
                    {
                        isObsolete = false;
                    }
                }
            }

            if (isObsolete && fieldNamesList.Contains(columnName))
            {
                // An items-typed column whose field is no longer hierarchical is removed here and
                // then recreated by AddNewColumns as a plain column.
                if (column.DataType == typeof(items))
                {
                    if (allFieldsTable.ContainsKey(columnName))
                    {
                        isObsolete = false;
                    }
                }
                else
                {
                    isObsolete = false;
                }
            }

            return isObsolete;
        }


        /// <summary>
        /// this method adds new columns to the table based on the fieldNamesLists
        /// </summary>
        /// <param name="table">the table to add new columns to</param>
        /// <param name="fieldNamesList">list of fields for which columns should be created</param>
        /// <param name="allFieldsTable">Dictionary containing hierarchical fields to be created</param>
        private void AddNewColumns(DataTable table, IEnumerable<string> fieldNamesList, Dictionary<string, InspectionFieldInfo> allFieldsTable)
        {
            string tableName = table.TableName;
            DataColumnCollection columns = table.Columns;
            // The first spelling of a name keeps it as the column name. Later spellings that
            // differ only by case get a suffixed key, because DataColumnCollection lookups ignore
            // case. For example, "id" stays "id" and "Id" becomes "Id10".
            var fieldKeyMap = new Dictionary<string, string>();
            var localfields = new HashSet<string>();
            foreach (string fieldName in fieldNamesList)
            {
                string localfieldName = fieldName.ToLower();
                if (localfields.Contains(localfieldName))
                {
                    fieldKeyMap.Add(fieldName, GetUniqueKey(fieldName));
                }
                else
                {
                    localfields.Add(localfieldName);
                }
            }

            foreach (string fieldName in fieldNamesList)
            {
                var isHierarchical = this.IsHierarchicalField(allFieldsTable, tableName, fieldName);

                DataColumn columnToBeAdded = null;
                // This key mapping must match CreateColumnKeyMap, or PopulateField will not find
                // the column the value belongs in.
                var localfieldName = fieldKeyMap.ContainsKey(fieldName) ? fieldKeyMap[fieldName] : fieldName;
                if (columns.Contains(localfieldName))
                {
                    Type existingType = columns[localfieldName].DataType;
                    // An existing plain column is replaced only when the field has become
                    // hierarchical. Any values already in the replaced column are lost.
                    if (isHierarchical)
                    {
                        if (existingType != typeof(items))
                        {
                            columns.Remove(localfieldName);
                            columnToBeAdded = new DataColumn(localfieldName, typeof(items));
                        }
                    }

                }
                else
                {
                    // Hierarchical columns hold no value, since rows write null into them, and the
                    // data goes to the child table instead. Other columns default to string.
                    columnToBeAdded = isHierarchical ? new DataColumn(localfieldName, typeof(items)) : new DataColumn(localfieldName);
                }

                if (columnToBeAdded != null)
                {
                    // The caption keeps the original field name, so a case-suffixed column still
                    // shows the readable name.
                    columnToBeAdded.Caption = fieldName;
                    columns.Add(columnToBeAdded);
                }

            }
        }

        /// <summary>
        /// determines if a field is hierarchical
        /// </summary>
        /// <param name="allFieldsTable">Dictionary containing hierarchical fields to be created</param>
        /// <param name="tableName">the name of the table to which this field corresponds to | ie itsmtimestapm
        ///                           is a hierarchical field within a table with default key tableName "itsmtimestamp"</param>
        /// <param name="fieldName">the field name that needs to be tested</param>
        /// <returns></returns>
        private bool IsHierarchicalField(Dictionary<string, InspectionFieldInfo> allFieldsTable, string tableName, string fieldName)
        {
            // A table whose name is not a key in allFieldsTable is treated as top-level. Only then
            // is the bare field name the child key; otherwise the key is "table-field".
            var isTopLevelDataTable = true;
            foreach (string key in allFieldsTable.Keys)
            {
                if (key == tableName)
                {
                    isTopLevelDataTable = false;
                }
            }

            string hierarchicalTableKey = tableName + "-" + fieldName;

            if (isTopLevelDataTable)
            {
                hierarchicalTableKey = fieldName;
            }

            return allFieldsTable.Keys.Any(key => key == hierarchicalTableKey);
        }

        /// <summary>
        /// for a given fieldName corrsesponding to child table creates a parent-child data relationship
        /// </summary>
        /// <param name="gridDataSet"></param>
        /// <param name="fieldName">the name of the child table/field | name on which to basw the child table name</param>
        /// <param name="parentName">this is the name of the parent table | hierarchical in nature for inner childs</param>
        /// <param name="indexes">contain indexDatacolumn for setting up relations</param>
        /// <param name="childColumns">contain child column for setting up relations</param>
        private void CreateDataRelations(DataSet gridDataSet, string fieldName, string parentName, IEnumerable<string> indexes, DataColumnCollection childColumns)
        {
            // One relation per child table name. When a relation already exists it is kept as it
            // is, even if the indexes have since changed.
            string dataRelationName = relationPrefix + fieldName;
            DataRelationCollection relations = gridDataSet.Relations;

            if (relations.Contains(dataRelationName))
            {
                return;
            }

            string columnKey = fieldName;
            // The parent is the first table that either has the parent's name or has a column
            // named after this child. Because the first table is renamed, this column match is how
            // top-level children find it.
            DataColumnCollection parentColumns = gridDataSet
                .Tables.Cast<DataTable>()
                .Where(table => table.TableName.Equals(parentName) || table.Columns.Contains(columnKey))
                .Select(table => table.Columns)
                .FirstOrDefault();

            if (parentColumns != null)
            {
                var parentCollumnsToBeAdded = new List<DataColumn>();
                var childColumnsToBeAdded = new List<DataColumn>();
                foreach (string index in indexes)
                {
                    // Only indexes present in both tables are paired. Parent and child arrays stay
                    // the same length because they are added together.
                    if (parentColumns.Contains(index) && childColumns.Contains(index))
                    {
                        parentCollumnsToBeAdded.Add(parentColumns[index]);
                        childColumnsToBeAdded.Add(childColumns[index]);
                    }
                }

                var relation = new DataRelation(
                    dataRelationName, parentCollumnsToBeAdded.ToArray(), childColumnsToBeAdded.ToArray());
                relations.Add(relation);
            }
        }

        /// <summary>
        /// this method populates the hierarchy of all parent indexes eg for Title relationship name could be ITSMTimeStampfield.title
        /// </summary>
        /// <param name="parentField">the name of parent field</param>
        /// <param name="fieldName"></param>
        /// <param name="allFieldsTable"></param>
        /// <returns>the list of indexes conatining fuuly-labled name passed</returns>
        private IEnumerable<string> GetIndexNames(string parentField, string fieldName, Dictionary<string, InspectionFieldInfo> allFieldsTable)
        {
            // For example, child "b" under parent "a" under the default key gives [IndexKey+"b",
            // IndexKey+"a", IndexKey].
            var result = new List<string> { indexKey + fieldName };
            GetParentIndexNames(parentField, result, allFieldsTable);
            result.Add(indexKey);
            return result;
        }

        /// <summary>
        /// this method recursively populates the parent indexes eg for Title --> ITSMTimeStampfield.title-->ITSMTimeStampField
        /// </summary>
        /// <param name="parentField"></param>
        /// <param name="indexes"></param>
        /// <param name="allFieldsTable"></param>
        private void GetParentIndexNames(string parentField, ICollection<string> indexes, Dictionary<string, InspectionFieldInfo> allFieldsTable)
        {
            // The default key ends the recursion. A parent name that matches no key's last segment
            // also ends it, after its index has already been added.
            if (defaultKey.Equals(parentField))
            {
                return;
            }

            indexes.Add(indexKey + parentField);
            foreach (KeyValuePair<string, InspectionFieldInfo> kvPair in allFieldsTable)
            {
                string tableKey = kvPair.Key;
                // Keys are matched on the segment after the last '-'. Two keys with the same last
                // segment resolve to whichever comes first in the dictionary.
                int lastIndexOfTableKeyPrefix = tableKey.LastIndexOfAny(new[] { '-' });
                string currentfieldName = lastIndexOfTableKeyPrefix > 0 ? tableKey.Substring(lastIndexOfTableKeyPrefix + 1) : tableKey;

                if (parentField.Equals(currentfieldName))
                {
                    GetParentIndexNames(kvPair.Value.ParentField, indexes, allFieldsTable);
                    return;
                }
            }
        }

        /// <summary>
        /// this method populates all the data in the given datatable that is to be displayed
        /// </summary>
        /// <param name="gridDataSet"></param>
        /// <param name="dataMaps">the entire data under a given Title-> IEnumerable<DataMap> | a Title can have multiple DataMaps</param>
        /// <param name="inspectionPointData"></param>
        private void PopulateData(DataSet gridDataSet, IEnumerable<data_map> dataMaps, InspectionPointData inspectionPointData)
        {
            // This clears rows in every table but keeps the schema. Child index counters restart
            // at zero for each top-level row, so child index values are only unique together with
            // the parent index.
            gridDataSet.Clear();
            var tableColumns = gridDataSet.Tables[0].Columns;
            int index = -1;

            foreach (data_map dataMap in dataMaps)
            {
                var newRow = gridDataSet.Tables[0].NewRow();
                if (tableColumns.Contains(this.Correlationkey))
                {
                    newRow[this.Correlationkey] = dataMap.correlations;
                }

                if (tableColumns.Contains(this.SortColumnKey))
                {
                    // A fixed placeholder written into every row.
                    newRow[this.SortColumnKey] = 999999;
                }

                if (tableColumns.Contains(indexKey))
                {
                    newRow[indexKey] = ++index;
                }

                gridDataSet.Tables[0].Rows.Add(newRow);

                // Each top-level row gets its own counter dictionary. It is shared and changed by
                // every nested call made for this row.
                var indexDictionary = new Dictionary<string, int> { { indexKey, index } };
                this.PopulateField(gridDataSet, newRow, indexDictionary, dataMap, inspectionPointData);
            }
        }

        /// <summary>
        /// this method populates a single row from a DataMap
        /// </summary>
        /// <param name="gridDataSet"></param>
        /// <param name="newRow">row to be populateed with data</param>
        /// <param name="indexDictionary">indexes to be populated</param>
        /// <param name="dataMap">data for populating all the fields</param>
        /// <param name="inspectionPointData"></param>
        private void PopulateField(
            DataSet gridDataSet, DataRow newRow, Dictionary<string, int> indexDictionary, data_map dataMap, InspectionPointData inspectionPointData)
        {
            var fields = dataMap.fields;
            // This builds the same case-suffix mapping as AddNewColumns, so a value lands in the
            // column made for its spelling.
            var fieldKeyMap = this.CreateColumnKeyMap(fields);

            DataColumnCollection columns = gridDataSet.Tables[0].Columns;
            foreach (var field in fields)
            {
                var fieldname = field.name;
                var localfieldName = fieldKeyMap.ContainsKey(fieldname) ? fieldKeyMap[fieldname] : fieldname;
                if (!string.IsNullOrEmpty(localfieldName) && columns.Contains(localfieldName))
                {
                    if (field.Item is items || field.Item is data_map)
                    {
                        this.PopulateTableField(gridDataSet, indexDictionary, dataMap, inspectionPointData, localfieldName, field.Item);
                    }
                    else
                    {
                        // Items-typed columns get null. Scalars are formatted against the upstream
                        // field type of the inspection point's channel.
                        newRow[localfieldName] = columns[localfieldName].DataType == typeof(items) ? null : populateDataEntryItem(field, inspectionPointData);
                    }
                }
            }
        }

        private object populateDataEntryItem(Common.Applications.Dataflows.Inspection.Data.field dataField, InspectionPointData inspectionPointData)
        {
            object retObj = null;
            var localfield = dataField;
            // When the channel or its model is not of the expected type, this returns null and the
            // cell is left empty.
            var channelNodeModel = (inspectionPointData.DataflowChannel as Channel)?.Model as ChannelNodeModel;
            if(channelNodeModel != null)
            {
                var item =
                                channelNodeModel.UpStreamFields.Cast<Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.IField>().FirstOrDefault(f => localfield.name == f.Name);
                if(item != null && item.FieldType is SimpleFieldType)
                {
                    var simpleFieldType = item.FieldType as SimpleFieldType;
                    retObj = FieldValueHelper.GetDataEntryItemString(dataField.Item, simpleFieldType.Name);
                }
                else
                {
                    //No field found in channel or not simple field type
                    retObj = dataField.Item;
                }    
            }
            return retObj;
        }

        /// <summary>
        /// this method produces a key map for the datatable.
        /// This is done to ensure that Case-Sensitivly the field-names are handled as individual entities.
        /// ie they may have same names -> differ only by its case
        /// </summary>
        /// <param name="fields"></param>
        /// <returns>Dictionary containing fieldName as key and uniqueKey as value used for datatable representation</returns>
        private Dictionary<string, string> CreateColumnKeyMap(Common.Applications.Dataflows.Inspection.Data.field[] fields)
        {
            var fieldKeyMap = new Dictionary<string, string>();
            var fieldSet = new HashSet<string>();
            foreach (var field in fields)
            {
                var fieldname = field.name;
                // This must stay in step with the loop in AddNewColumns: the same lowering, and
                // the same rule that the first spelling keeps its name.
                var localfieldName = fieldname.ToLower();
                if (fieldSet.Contains(localfieldName))
                {
                    fieldKeyMap.Add(fieldname, GetUniqueKey(fieldname));
                }
                else
                {
                    fieldSet.Add(localfieldName);
                }
            }

            return fieldKeyMap;
        }

        /// <summary>
        /// this method is used to populate the values for hierarchical field
        /// </summary>
        /// <param name="gridDataSet"></param>
        /// <param name="indexDictionary">indexes to be populated</param>
        /// <param name="dataMap">data for populating all the fields</param>
        /// <param name="inspectionPointData"></param>
        /// <param name="columnKey">the tableName for which the data is to be populataed</param>
        /// <param name="dataItem">the data_Item that corrsesponds to the the table named columnKey | if it it is hierarchical it corrsesponds to a items/List</param>
        private void PopulateTableField(DataSet gridDataSet, Dictionary<string, int> indexDictionary, data_map dataMap, InspectionPointData inspectionPointData, string columnKey, object dataItem)
        {
            DataTable childTable = null;
            // When no table exists for the key, the nested data is dropped without error.
            if (gridDataSet.Tables.Contains(columnKey))
            {
                childTable = gridDataSet.Tables[columnKey];
            }

            if (childTable != null)
            {
                this.PopulateItemsFields(gridDataSet, indexDictionary, dataMap, inspectionPointData, dataItem, childTable, columnKey);
            }
        }

        /// <summary>
        /// this method populates the values for hierarchical field for a items/List type o
        /// </summary>
        /// <param name="gridDataSet"></param>
        /// <param name="indexDictionary">indexes to be populated</param>
        /// <param name="dataMap">data for populating all the fields</param>
        /// <param name="inspectionPointData"></param>
        /// <param name="dataItem">the data_Item that corrsesponds to the the table named columnKey | it corrsesponds to a items/List</param>
        /// <param name="childTable">the data_Item that correspond to the childTable to which it is related</param>
        /// <param name="columnKey">the tableName for which the data is to be populataed</param>
        private void PopulateItemsFields(DataSet gridDataSet, Dictionary<string, int> indexDictionary, data_map dataMap, InspectionPointData inspectionPointData, object dataItem, DataTable childTable, string columnKey)
        {
            // If items contains other items
            var items = dataItem as items;
            if (items != null)
            {
                this.PopulateItems(items, gridDataSet, indexDictionary, dataMap, inspectionPointData, columnKey, childTable);
            }
            else
            {
                // Is data_Item contains other data_Itemss
                var values = dataItem as data_map;
                if (values != null)
                {
                    this.PopulateItemsFieldsForDataMap(gridDataSet, indexDictionary, dataMap, inspectionPointData, childTable, values);
                }
                // else it is of type PrimitiveType
            }
        }

        /// <summary>
        /// this method populates the values for hierarchical field for a items/List type of one of the data_Map in its items;
        /// It will recursively call itself to populate its contents
        /// </summary>
        /// <param name="gridDataSet"></param>
        /// <param name="indexDictionary">indexes to be populated</param>
        /// <param name="dataMap">data for populating all the fields</param>
        /// <param name="inspectionPointData"></param>
        /// <param name="item"> the items conatining seetsof DataMaps; With a DataMap being further inner fields</param>
        /// <param name="childTable">the child table as datatable which needs to be populated</param>
        /// <param name="columnKey">the tableName for which the data is to be populataed; With a DataMaps, it either corrsesponds to non hierarchical or non existed in childTables</param>
        private void PopulateItems(items item, DataSet gridDataSet, Dictionary<string, int> indexDictionary, data_map dataMap, InspectionPointData inspectionPointData, string columnKey, DataTable childTable)
        {
            object[] dataMaps = item.Items;
            if (dataMaps == null)
            {
                return;
            }

            foreach (var dataMapObject in dataMaps)
            {
                var childDataMap = dataMapObject as data_map;
                if (childDataMap != null)
                {
                    this.PopulateItemsFieldsForDataMap(gridDataSet, indexDictionary, dataMap, inspectionPointData, childTable, childDataMap);
                }
                else
                {
                    // For non-map elements, each one becomes its own child row. Nested items are
                    // routed to the table "childTable-columnKey".
                    var newRow = GetNewDataRow(childTable, indexDictionary, dataMap);
                    childTable.Rows.Add(newRow);
                    var tempChildItems = dataMapObject as items;
                    if (tempChildItems != null)
                    {
                        var key = childTable.TableName + "-" + columnKey;
                        this.PopulateTableField(
                            gridDataSet, indexDictionary, dataMap, inspectionPointData, key, tempChildItems);
                    }
                    else
                    {
                        // This assumes the child table has a column named columnKey. An indexer
                        // with a missing column name throws.
                        newRow[columnKey] = dataMapObject;
                    }
                }
            }
        }

        /// <summary>
        /// this method populates the values for hierarchical field for a data_Map type data
        /// </summary>
        /// <param name="gridDataSet"></param>
        /// <param name="indexDictionary">indexes to be populated</param>
        /// <param name="dataMap">data for populating all the fields</param>
        /// <param name="inspectionPointData"></param>
        /// <param name="childTable">the child table as datatable which needs to be populated</param>
        /// <param name="childDataMap"> the data_Value that corrsesponds to the the table named columnKey </param>
        private void PopulateItemsFieldsForDataMap(DataSet gridDataSet, Dictionary<string, int> indexDictionary, data_map dataMap, InspectionPointData inspectionPointData, DataTable childTable, data_map childDataMap)
        {
            DataColumnCollection columnCollection = childTable.Columns;
            // Each nested map becomes one child row. The top-level map's correlations are copied
            // onto it, so every row traces back to its top-level record.
            var newRow = GetNewDataRow(childTable, indexDictionary, dataMap);
            childTable.Rows.Add(newRow);
            var fields = childDataMap.fields;
            var fieldKeyMap = this.CreateColumnKeyMap(fields);
            foreach (var childField in fields)
            {
                var fieldname = childField.name;
                var localfieldName = fieldKeyMap.ContainsKey(fieldname) ? fieldKeyMap[fieldname] : fieldname;
                if (!string.IsNullOrEmpty(localfieldName) && columnCollection.Contains(localfieldName))
                {
                    var key = childTable.TableName + "-" + localfieldName;
                    if (childField.Item is items || childField.Item is data_map)
                    {
                        // Nested values whose table exists are recursed into and skip the cell
                        // write. Otherwise they fall through and are written into the cell, or
                        // null when the column is items-typed.
                        if (gridDataSet.Tables.Contains(key))
                        {
                            DataTable childItemTable = null;
                            if (gridDataSet.Tables.Contains(key))
                            {
                                childItemTable = gridDataSet.Tables[key];
                            }
                            else
                            {
                                key = childTable.TableName + "-" + childField.name;
                                if (gridDataSet.Tables.Contains(key))
                                {
                                    childItemTable = gridDataSet.Tables[key];
                                }
                            }

                            this.PopulateItemsFields(
                                gridDataSet, indexDictionary, dataMap, inspectionPointData, childField.Item, childItemTable, localfieldName);
                            continue;
                        }

                    }
                    newRow[localfieldName] = columnCollection[localfieldName].DataType == typeof(items) ? null : childField.Item;
                }
            }
        }

        /// <summary>
        /// this method creates a new row for the child table and fills its index and correlation columns
        /// </summary>
        /// <param name="childTable">the child table for which the row is created</param>
        /// <param name="indexDictionary">indexes to be populated</param>
        /// <param name="dataMap">data holding the correlations</param>
        /// <returns>the new row, not yet added to the table</returns>
        private DataRow GetNewDataRow(DataTable childTable, Dictionary<string, int> indexDictionary, data_map dataMap)
        {
            DataColumnCollection columns = childTable.Columns;
            // Each child table's counter starts at 0 and grows per row within the current
            // top-level record. Its value is the one deeper rows inherit as their parent index.
            string tableIndexKey = indexKey + childTable.TableName;
            if (indexDictionary.ContainsKey(tableIndexKey))
            {
                indexDictionary[tableIndexKey]++;
            }
            else
            {
                indexDictionary.Add(tableIndexKey, 0);
            }

            DataRow newRow = childTable.NewRow();
            // Every counter in the dictionary whose name is a column here is copied in. This is
            // what sets the parent index values that the relations match on.
            foreach (KeyValuePair<string, int> indexPair in indexDictionary)
            {
                if (columns.Contains(indexPair.Key))
                {
                    newRow[indexPair.Key] = indexPair.Value;
                }
            }

            if (columns.Contains(this.Correlationkey))
            {
                newRow[this.Correlationkey] = dataMap.correlations;
            }

            return newRow;
        }


        /// <summary>
        /// this method ensures that the sanitised key for a DataColumn are transformed before they are used in a datatable
        /// this ensures case-sensitive collumns are treated as different
        /// </summary>
        /// <param name="name">the name of the field to be transformed</param>
        /// <returns>transformed name</returns>
        public static string GetUniqueKey(string name)
        {
            // Adds one digit per character, '1' for upper case and '0' otherwise. For example,
            // "Id" becomes "Id10" and "ID" becomes "ID11". Two names that are equal ignoring case
            // therefore get different keys whenever their case differs.
            var uniqueKey = new StringBuilder(name);
            for (var i = 0; i < name.Length; i++)
            {
                var c = name[i];
                uniqueKey.Append(Char.IsUpper(c) ? '1' : '0');
            }

            return uniqueKey.ToString();
        }
    }
}
