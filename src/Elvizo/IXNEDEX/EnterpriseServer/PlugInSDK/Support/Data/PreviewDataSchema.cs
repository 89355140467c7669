namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Data
{
	using Elvizo.IXNEDEX.WebServiceProxies.Dataflow;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;

	/// <summary>
	/// Service to create the dataset for preview output data
	/// </summary>
	public class PreviewDataSchema
	{
		/// <summary>
		/// Every root row gets the same fixed value in this column, so sorting on it keeps arrival
		/// order among root rows.
		/// </summary>
		public const string SortColumnKey = "InternalSortingKey";
		/// <summary>
		/// Child tables get one index column per ancestor, named this prefix plus the ancestor's
		/// field name, with this bare name last for the root row.
		/// </summary>
		public const string IndexKey = "InternalIndexKey";
		private const string RelationPrefix = "Relation";
		/// <summary>
		/// Key of the root entry in the field lookup; a parent name equal to it means the field
		/// hangs off the root table.
		/// </summary>
		private const string DefaultKey = "default";

		/// <summary>
		/// Create preview dataset
		/// </summary>
		/// <param name="dataSet">Empty dataset</param>
		/// <param name="outputData">OutputData</param>
		public static void CreateSchema(DataSet dataSet, PreviewData outputData)
		{
			// The root table is added first, so it is always Tables[0], which the helper relies on
			// when filling rows.
			DataTable table = new DataTable("PreviewOutput");
			dataSet.Tables.Add(table);

			Dictionary<string, FieldInfo> allFieldsTable = GetAllFieldNames(outputData);

			// The root entry is always present because the lookup is seeded with it before any
			// data is read.
			List<string> fieldNamesList = allFieldsTable[DefaultKey].ChildFieldNames;
			CreateSchema(table, fieldNamesList, allFieldsTable);

			// Sorting column is added only to the root table, after the data and index columns.
			CreateAutoSortingColumns(table);

			// Child tables are built after the root so that relations to the root can find its
			// index column.
			CreateChildSchema(dataSet, allFieldsTable);
		}

		/// <summary>
		/// Create Schemas based on the given parameters
		/// </summary>
		/// <param name="table">Data table</param>
		/// <param name="fieldNamesList">List of columns</param>
		/// <param name="allFieldsTable">Data table containing all fields</param>
		private static void CreateSchema(DataTable table, IEnumerable<string> fieldNamesList, Dictionary<string, FieldInfo> allFieldsTable)
		{
			// The root table only carries the bare index column; child tables get the longer list
			// from GetIndexNames.
			List<string> indexName = new List<string> { IndexKey };
			CreateSchema(table, fieldNamesList, allFieldsTable, indexName);
		}

		/// <summary>
		/// Create Schemas based on the given parameters
		/// </summary>
		/// <param name="table">Data table</param>
		/// <param name="fieldNamesList">List of columns</param>
		/// <param name="allFieldsTable">Data table containing all fields</param>
		/// <param name="indexName">Index name</param>
		private static void CreateSchema(
			DataTable table, IEnumerable<string> fieldNamesList, Dictionary<string, FieldInfo> allFieldsTable, IEnumerable<string> indexName)
		{
			CreateDataColumns(table, fieldNamesList, allFieldsTable);

			foreach (string key in indexName)
			{
				CreateIndexColumns(table.Columns, key);
			}
		}

		/// <summary>
		/// Creates DataTables for Repeating XmlFields and DataRelation between parent and child Fields.
		/// </summary>
		/// <param name="gridDataSet">Data set where all DataTables will be populated</param>
		/// <param name="allFieldsTable">Data table containing all fields</param>
		private static void CreateChildSchema(DataSet gridDataSet, Dictionary<string, FieldInfo> allFieldsTable)
		{
			// Dictionary order decides table creation order; a relation is only made when a table
			// with the parent's name, or one holding a column named after this field, already
			// exists.
			foreach (KeyValuePair<string, FieldInfo> pair in allFieldsTable)
			{
				string fieldName = pair.Key;
				if (fieldName.Equals(DefaultKey))
				{
					continue;
				}

				DataTable gridDataTable;
				if (gridDataSet.Tables.Contains(fieldName))
				{
					gridDataTable = gridDataSet.Tables[fieldName];
				}
				else
				{
					gridDataTable = new DataTable(fieldName);
					gridDataSet.Tables.Add(gridDataTable);
				}

				var childColumns = gridDataTable.Columns;
				var fieldInfo = pair.Value;

				// For field "b" under "a" under the root this gives InternalIndexKeyb,
				// InternalIndexKeya, InternalIndexKey.
				IEnumerable<string> indexName = GetIndexNames(fieldInfo.ParentField, fieldName, allFieldsTable);

				CreateSchema(gridDataTable, fieldInfo.ChildFieldNames, allFieldsTable, indexName);

				// The relation joins on every index column both tables share, which ties a child
				// row to one parent row.
				CreateDataRelations(gridDataSet, fieldName, fieldInfo.ParentField, indexName, childColumns);
			}
		}

		/// <summary>
		/// Create data columns
		/// </summary>
		/// <param name="table">Table to which data columns needs to be added to</param>
		/// <param name="fieldNamesList">Column Name list</param>
		/// <param name="allFieldsTable">Lookup table containing all fields</param>
		private static void CreateDataColumns(DataTable table, IEnumerable<string> fieldNamesList, Dictionary<string, FieldInfo> allFieldsTable)
		{
			// A column becomes List-typed when a lookup key ends in its name, unless the table
			// itself is named after that field; such a column marks a nested table and holds no
			// direct value.
			foreach (string columnName in fieldNamesList)
			{
				bool isInList = false;
				foreach (string key in allFieldsTable.Keys)
				{
					// Lookup keys are dash-joined paths such as "a-b"; only the last segment is
					// compared, so same-named fields under different parents are treated alike.
					int index = key.LastIndexOfAny(new[] { '-' });
					// A dash at position 0 is not treated as a separator, so the whole key is
					// kept.
					string name = index > 0 ? key.Substring(index + 1) : key;

					if (name.Equals(DefaultKey) || !name.Equals(columnName))
					{
						continue;
					}

					if (table.TableName != columnName && !table.TableName.EndsWith("-" + columnName))
					{
						isInList = true;
					}
				}

				var columns = table.Columns;
				// The same name can come up again from another path; an existing column is only
				// ever widened to List, never narrowed back.
				if (columns.Contains(columnName))
				{
					var dataType = columns[columnName].DataType;
					if (isInList && dataType != typeof(Elvizo.IXNEDEX.WebServiceProxies.Dataflow.List))
					{
						columns.Remove(columnName);
						columns.Add(new DataColumn(columnName, typeof(Elvizo.IXNEDEX.WebServiceProxies.Dataflow.List)));
					}
				}
				else
				{
					var dataColumn = isInList ? new DataColumn(columnName, typeof(Elvizo.IXNEDEX.WebServiceProxies.Dataflow.List)) : new DataColumn(columnName);
					columns.Add(dataColumn);
				}
			}
		}

		/// <summary>
		/// Create index columns
		/// </summary>
		/// <param name="columns">Collection to which index column will be added to</param>
		/// <param name="indexName">Index column name</param>
		private static void CreateIndexColumns(DataColumnCollection columns, string indexName)
		{
			if (!columns.Contains(indexName))
			{
				var dataColumn = new DataColumn(indexName, System.Type.GetType("System.Int32"));
				columns.Add(dataColumn);
			}
		}

		/// <summary>
		/// Create sorting columns that will be used to sort
		/// </summary>
		/// <param name="table">Data table</param>
		private static void CreateAutoSortingColumns(DataTable table)
		{
			var columns = table.Columns;
			if (!columns.Contains(SortColumnKey))
			{
				var dataColumn = new DataColumn(SortColumnKey, System.Type.GetType("System.Int32"));
				columns.Add(dataColumn);
			}
		}

		/// <summary>
		/// Create the DataRelations in child table
		/// </summary>
		/// <param name="gridDataSet">Data set operation in</param>
		/// <param name="fieldName">Field name</param>
		/// <param name="parentName">Parent table where relations will be set to</param>
		/// <param name="indexes">Collection of indexes that form data relation</param>
		/// <param name="childColumns">Column of child table</param>
		private static void CreateDataRelations(
			DataSet gridDataSet, string fieldName, string parentName, IEnumerable<string> indexes, DataColumnCollection childColumns)
		{
			// One relation per field name; a second call for the same name does nothing.
			string key = RelationPrefix + fieldName;
			var relations = gridDataSet.Relations;
			if (relations.Contains(key))
			{
				return;
			}

			var columnKey = fieldName;
			var parentColumns =
				gridDataSet.Tables.Cast<DataTable>().Where(
					table => table.TableName.Equals(parentName) || table.Columns.Contains(columnKey)).Select(table => table.Columns).FirstOrDefault();

			// With no parent table found, no relation is created and the child table stands alone.
			if (parentColumns != null)
			{
				var parentTableColumns = new List<DataColumn>();
				var childTableColumns = new List<DataColumn>();

				foreach (var indexName in indexes.Where(indexName => parentColumns.Contains(indexName) && childColumns.Contains(indexName)))
				{
					parentTableColumns.Add(parentColumns[indexName]);
					childTableColumns.Add(childColumns[indexName]);
				}

				var relation = new DataRelation(key, parentTableColumns.ToArray(), childTableColumns.ToArray());
				relations.Add(relation);
			}
		}

		/// <summary>
		/// Get list of index to create relation
		/// </summary>
		/// <param name="parentField">Field name of parent</param>
		/// <param name="fieldName">Field name </param>
		/// <param name="allFieldsTable">Lookup table containing all fields</param>
		/// <returns>List of indexes</returns>
		private static IEnumerable<string> GetIndexNames(string parentField, string fieldName, Dictionary<string, FieldInfo> allFieldsTable)
		{
			List<string> indexes = new List<string> { IndexKey + fieldName };
			GetParentIndexNames(parentField, indexes, allFieldsTable);

			indexes.Add(IndexKey);
			return indexes;
		}

		/// <summary>
		/// Gets the parent index names.
		/// </summary>
		/// <param name="parentField">Parent field name.</param>
		/// <param name="indexes">List of indexes.</param>
		/// <param name="allFieldsTable">Lookup table containing all fields.</param>
		private static void GetParentIndexNames(string parentField, ICollection<string> indexes, Dictionary<string, FieldInfo> allFieldsTable)
		{
			// Recursion stops at the root; the bare index key is appended by the caller.
			if (DefaultKey.Equals(parentField))
			{
				return;
			}

			indexes.Add(IndexKey + parentField);
			// Parent lookup compares the full dash-joined path key, as stored in ParentField.
			var matchingItem = (from pair in allFieldsTable
								let e = new { pair, tableName = pair.Key }
								where parentField.Equals(e.tableName)
								select e.pair).FirstOrDefault();

			// A default pair means no match; the chain then ends with the indexes gathered so far.
			if (!matchingItem.Equals(default(KeyValuePair<string, FieldInfo>)))
			{
				GetParentIndexNames(matchingItem.Value.ParentField, indexes, allFieldsTable);
				return;
			}
		}

		/// <summary>
		/// Get all field names from the output data
		/// </summary>
		/// <param name="outputData">plug in execution output data</param>
		/// <returns>Dictionary containing all field names (Key: field name; Value: child field names and parent names)</returns>
		public static Dictionary<string, FieldInfo> GetAllFieldNames(PreviewData outputData)
		{
			Dictionary<string, FieldInfo> allFieldsTable = GetAllFieldNamesFromPreviewOutput(outputData);

			foreach (KeyValuePair<string, FieldInfo> pair in allFieldsTable)
			{
				var childFieldNames = pair.Value.ChildFieldNames;
				// Child names are sorted so column order does not depend on the order entries
				// arrive in.
				if (childFieldNames.Count > 1)
				{
					childFieldNames.Sort();
				}
			}

			return allFieldsTable;
		}

		/// <summary>
		/// Gets the all field names from preview output.
		/// </summary>
		/// <param name="outputData">The output data.</param>
		/// <returns>Dictionary containing all field names</returns>
		private static Dictionary<string, FieldInfo> GetAllFieldNamesFromPreviewOutput(PreviewData outputData)
		{
			Dictionary<string, FieldInfo> allFieldsTable = new Dictionary<string, FieldInfo>();
			var defaultValue = new FieldInfo();
			var defaultFieldNames = defaultValue.ChildFieldNames;

			// The root entry is added before any data so CreateSchema can read it unconditionally.
			allFieldsTable.Add(DefaultKey, defaultValue);

			// Names from every map are merged, so the root table holds the union of all top-level
			// fields.
			foreach (var dataMap in outputData.dataMaps)
			{
				foreach (var dataEntry in dataMap.data_entries)
				{
					if (!defaultFieldNames.Contains(dataEntry.name))
					{
						defaultFieldNames.Add(dataEntry.name);
					}

					GetChildFieldNames(allFieldsTable, dataEntry, DefaultKey);
				}
			}

			return allFieldsTable;
		}

		/// <summary>
		/// Gets the names of the fields within the data field that could be child fields
		/// </summary>
		/// <param name="allFieldsTable">Dictionary containing all field names to be filled</param>
		/// <param name="dataField">Data field to inspect</param>
		/// <param name="parentName">Parent name of the data field</param>
		private static void GetChildFieldNames(IDictionary<string, FieldInfo> allFieldsTable, DataEntry dataField, string parentName)
		{
			var item = dataField.Item;
			if (item is List || item is DataMap)
			{
				// Keys carry the full dash-joined path below the root, e.g. "a-b" for field b
				// inside a.
				var tableKey = parentName.Equals(DefaultKey) ? dataField.name : parentName + "-" + dataField.name;

				FieldInfo fieldInfo;
				if (allFieldsTable.ContainsKey(tableKey))
				{
					fieldInfo = allFieldsTable[tableKey];
				}
				else
				{
					fieldInfo = new FieldInfo { ParentField = parentName };
					allFieldsTable.Add(tableKey, fieldInfo);
				}

				var childFieldNamesList = fieldInfo.ChildFieldNames;

				// A list of scalars adds the field's own name as the single child column, so each
				// scalar becomes a row in that column.
				if (item is List)
				{
					var childLists = (item as List).Items;
					// A list whose Items is null still registers its table key, with no child
					// names.
					if (childLists != null)
					{
						foreach (var childList in childLists)
						{
							var childDataMap = childList as DataMap;
							if (childDataMap != null)
							{
								GetChildFieldNamesForDataMap(allFieldsTable, childDataMap, childFieldNamesList, tableKey);
							}
							else if (!childFieldNamesList.Contains(dataField.name))
							{
								childFieldNamesList.Add(dataField.name);
							}
						}

						return;
					}
				}
				else if (item is DataMap)
				{
					DataMap childDataMap = item as DataMap;
					GetChildFieldNamesForDataMap(allFieldsTable, childDataMap, childFieldNamesList, tableKey);
				}
			}
		}

		/// <summary>
		/// Gets the names of the fields that could be child fields within a data map
		/// </summary>
		/// <param name="allFieldsTable">Dictionary containing all field names to be filled</param>
		/// <param name="childDataMap">Child data map to inspect</param>
		/// <param name="childFieldNamesList">Child data field names of the parent field</param>
		/// <param name="tableKey">Table key</param>
		private static void GetChildFieldNamesForDataMap(
			IDictionary<string, FieldInfo> allFieldsTable, DataMap childDataMap, ICollection<string> childFieldNamesList, string tableKey)
		{
			foreach (var field in childDataMap.data_entries)
			{
				if (!childFieldNamesList.Contains(field.name))
				{
					childFieldNamesList.Add(field.name);
				}

				GetChildFieldNames(allFieldsTable, field, tableKey);
			}
		}
	}
}
