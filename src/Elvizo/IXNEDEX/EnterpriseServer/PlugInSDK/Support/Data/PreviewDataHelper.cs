namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Data
{
	using Elvizo.IXNEDEX.WebServiceProxies.Dataflow;
	using Elvizo.IXNEDEX.WebServiceProxies.FileServerRuntime;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;

	/// <summary>
	/// Preview helper
	/// </summary>
	public class PreviewDataHelper
	{
		/// <summary>
		/// Convert PreviewData to DataSet
		/// </summary>
		/// <param name="outputData">OutputData array</param>
		/// <returns>A dataset representation of the output data</returns>
		public static ICollection<DataSet> ConvertPreviewData(PreviewData[] outputData)
		{
			var datasetList = new List<DataSet>();

			if (outputData != null && outputData.Length != 0)
			{
				foreach (var data in outputData)
				{
					var gridDataSet = new DataSet();

					// Schema comes from one preview item only.
					PreviewDataSchema.CreateSchema(gridDataSet, data);
					// Only the current item is passed, so each dataset gets rows from its own item;
					// names missing from this item's schema are skipped.
					PopulateData(gridDataSet, new[] { data });

					datasetList.Add(gridDataSet);
				}
			}

			return datasetList;
		}

		/// <summary>
		/// Populates given datatable to datarows
		/// </summary>
		/// <param name="gridDataSet">Data set to be populated</param>
		/// <param name="outputData">Data to populate data set from</param>
		private static void PopulateData(DataSet gridDataSet, IEnumerable<PreviewData> outputData)
		{
			// Clears rows only; tables, columns and relations stay.
			gridDataSet.Clear();

			var mainColumns = gridDataSet.Tables[0].Columns;
			// Starts at -1 so the first root row gets index 0.
			var parentIndex = -1;

			foreach (var previewData in outputData)
			{
				foreach (var dataMap in previewData.dataMaps)
				{
					DataRow newRow = gridDataSet.Tables[0].NewRow();

					if (mainColumns.Contains(PreviewDataSchema.SortColumnKey))
					{
						// Same fixed value on every root row, so a sort on this column keeps
						// insertion order.
						newRow[PreviewDataSchema.SortColumnKey] = 999999;
					}

					if (mainColumns.Contains(PreviewDataSchema.IndexKey))
					{
						parentIndex++;
						newRow[PreviewDataSchema.IndexKey] = parentIndex;
					}

					// The root row is added before its children so relations find the parent row.
					gridDataSet.Tables[0].Rows.Add(newRow);

					// Each root row starts a new index chain that nested rows extend.
					var indexDictionary = new Dictionary<string, int> { { PreviewDataSchema.IndexKey, parentIndex } };
					PopulateField(gridDataSet, newRow, indexDictionary, dataMap);
				}
			}
		}

		/// <summary>
		/// Populates given field to datarow and creates child tables for Lists and MapEntries
		/// </summary>
		/// <param name="gridDataSet">Data set to be populated</param>
		/// <param name="newRow">Data row to populate data to</param>
		/// <param name="indexDictionary">Indexes to be assigned to the item datarow</param>
		/// <param name="dataMap">Given field</param>
		private static void PopulateField(DataSet gridDataSet, DataRow newRow, Dictionary<string, int> indexDictionary, DataMap dataMap)
		{
			// Only names that are root columns are filled; others are skipped silently.
			var gridColumns = gridDataSet.Tables[0].Columns;
			foreach (var dataEntry in dataMap.data_entries)
			{
				var fieldName = dataEntry.name;

				if (!string.IsNullOrEmpty(fieldName) && gridColumns.Contains(fieldName))
				{
					if (dataEntry.Item is List || dataEntry.Item is DataMap)
					{
						// If no table has the field's name, rows go into a detached empty table
						// and are lost.
						DataTable dataTable = new DataTable();
						if (gridDataSet.Tables.Contains(fieldName))
						{
							dataTable = gridDataSet.Tables[fieldName];
						}
						else if (gridDataSet.Tables.Contains(dataEntry.name))
						{
							dataTable = gridDataSet.Tables[dataEntry.name];
						}

						PopulateItemsFields(gridDataSet, indexDictionary, dataMap, dataEntry, dataTable);
					}
					else if (gridColumns[fieldName].DataType == typeof(Elvizo.IXNEDEX.WebServiceProxies.Dataflow.List))
					{
						// A List-typed column marks a nested table, so the cell is left empty.
						newRow[fieldName] = null;
					}
					else
					{
						SetCellValue(dataEntry, newRow);
					}
				}
			}
		}

		/// <summary>
		/// Populate the field with given data
		/// </summary>
		/// <param name="dataEntry">Dataflow data entry</param>
		/// <param name="newRow">A new datarow</param>
		private static void SetCellValue(DataEntry dataEntry, DataRow newRow)
		{
			var columnName = dataEntry.name;
			var item = dataEntry.Item;

			// Item types not listed below leave the cell unset.
			if (item is StringValue)
			{
				var value = item as StringValue;
				newRow[columnName] = value.value;
			}
			else if (item is BooleanValue)
			{
				var value = item as BooleanValue;
				newRow[columnName] = value.value;
			}
			else if (item is DoubleValue)
			{
				var value = item as DoubleValue;
				newRow[columnName] = value.value;
			}
			else if (item is FloatValue)
			{
				var value = item as FloatValue;
				newRow[columnName] = value.value;
			}
			else if (item is IntegerValue)
			{
				var value = item as IntegerValue;
				newRow[columnName] = value.value;
			}
			else if (item is LongValue)
			{
				var value = item as LongValue;
				newRow[columnName] = value.value;
			}
		}

		/// <summary>
		/// Populate the field that contain maps or list
		/// </summary>
		/// <param name="gridDataSet">Datatable storing all information</param>
		/// <param name="indexDictionary">Index required to reference parent table row</param>
		/// <param name="dataMap">Dataflow datamap</param>
		/// <param name="dataEntry">Dataflow data entry</param>
		/// <param name="childTable">Table where data is going to be populated</param>
		private static void PopulateItemsFields(DataSet gridDataSet, Dictionary<string, int> indexDictionary, DataMap dataMap, DataEntry dataEntry, DataTable childTable)
		{
			var list = dataEntry.Item as List;

			if (list != null)
			{
				var listValues = list.Items;
				if (listValues == null)
				{
					return;
				}

				foreach (var childData in listValues)
				{
					var childDataMap = childData as DataMap;
					if (childDataMap != null)
					{
						PopulateItemsFieldsForDataMap(gridDataSet, indexDictionary, dataMap, childTable, childDataMap);
					}
					else
					{
						DataRow newRow = GetNewDataRow(childTable, indexDictionary);
						// A scalar list item is written into the column named after the list
						// field, one row per item.
						newRow[dataEntry.name] = childData;
						childTable.Rows.Add(newRow);
					}
				}
			}
			else
			{
				DataMap childDataMap = dataEntry.Item as DataMap;

				if (childDataMap != null)
				{
					PopulateItemsFieldsForDataMap(gridDataSet, indexDictionary, dataMap, childTable, childDataMap);
				}
			}
		}

		/// <summary>
		/// Populate the field that contain maps or list
		/// </summary>
		/// <param name="gridDataSet">Datatable storing all information</param>
		/// <param name="indexDictionary">Index required to reference parent table row</param>
		/// <param name="dataMap">Dataflow datamap</param>
		/// <param name="childTable">Table where data is going to be populated</param>
		/// <param name="childDataMap">Child datamap</param>
		private static void PopulateItemsFieldsForDataMap(DataSet gridDataSet, Dictionary<string, int> indexDictionary, DataMap dataMap, DataTable childTable, DataMap childDataMap)
		{
			var columns = childTable.Columns;

			DataRow newRow = GetNewDataRow(childTable, indexDictionary);
			// The row is added before its entries are read, so nested rows below can reference it.
			childTable.Rows.Add(newRow);

			foreach (var entry in childDataMap.data_entries)
			{
				var columnName = entry.name;

				if (!string.IsNullOrEmpty(columnName) && columns.Contains(columnName))
				{
					var tableName = childTable.TableName + "-" + columnName;

					// Nested values without a matching "parent-child" table fall through and are
					// treated as plain cells.
					if ((entry.Item is List || entry.Item is DataMap) && gridDataSet.Tables.Contains(tableName))
					{
						DataTable dataTable;

						if (gridDataSet.Tables.Contains(tableName))
						{
							dataTable = gridDataSet.Tables[tableName];
						}
						else
						{
							tableName = childTable.TableName + "-" + entry.name;
							dataTable = gridDataSet.Tables.Contains(tableName) ? gridDataSet.Tables[tableName] : null;
						}

						PopulateItemsFields(gridDataSet, indexDictionary, dataMap, entry, dataTable);
					}
					else if (columns[columnName].DataType == typeof(Elvizo.IXNEDEX.WebServiceProxies.Dataflow.List))
					{
						newRow[columnName] = null;
					}
					else
					{
						SetCellValue(entry, newRow);
					}
				}
			}
		}

		/// <summary>
		/// Get new data row for data value in the given table
		/// </summary>
		/// <param name="childTable">Table where data will be inserted into</param>
		/// <param name="indexDictionary">Index Dictionary to add and take an index from</param>
		/// <returns>New data row for new valu</returns>
		private static DataRow GetNewDataRow(DataTable childTable, Dictionary<string, int> indexDictionary)
		{
			var columns = childTable.Columns;

			// Each table keeps its own counter in the shared dictionary, starting at 0 and rising
			// per new row.
			var indexKey = PreviewDataSchema.IndexKey + childTable.TableName;
			if (indexDictionary.ContainsKey(indexKey))
			{
				indexDictionary[indexKey]++;
			}
			else
			{
				indexDictionary.Add(indexKey, 0);
			}

			DataRow newRow = childTable.NewRow();

			// Copies every ancestor index the table has a column for, which is what ties the row
			// to its parents.
			foreach (var keyValue in indexDictionary)
			{
				if (columns.Contains(keyValue.Key))
				{
					newRow[keyValue.Key] = keyValue.Value;
				}
			}

			return newRow;
		}

		/// <summary>
		/// Translate Base Field types to Server Runtime types.
		/// </summary>
		/// <param name="fieldsMetadata">List of base field types.</param>
		/// <returns>List of runtime field types.</returns>
		public static IEnumerable<xmlField> TranslateXmlBaseFieldsToServerRuntime(IList<Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.IField> fieldsMetadata)
		{
			return fieldsMetadata.Select(
				xsdField =>
				new xmlField
				{
					name = xsdField.Name,
					sourceName = xsdField.Name,
					include = xsdField.Required,
					Item = TranslateBaseFieldTypeToServerRuntime(xsdField.FieldType),
					isAttribute = xsdField.Name.StartsWith("@")
				});
		}

		/// <summary>
		/// Translate a given BaseFieldType to corresponding ServerRuntime FieldType.
		/// </summary>
		/// <param name="baseFieldType">BaseFieldType to be translated</param>
		/// <returns>Corresponding ServerRuntime FieldType</returns>
		private static FieldType TranslateBaseFieldTypeToServerRuntime(Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.IFieldType baseFieldType)
		{
			FieldType result;

			if (baseFieldType is Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base.SchemaFieldType)
			{
				// Set field members.
				var schemaFieldType = baseFieldType as Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base.SchemaFieldType;
				var translatedMetadata = new SchemaFieldTypeFields
				{
					Items = TranslateXmlBaseFieldsToServerRuntime(schemaFieldType.Fields).ToArray()
				};

				result = new SchemaFieldType { name = schemaFieldType.Name, fields = translatedMetadata };
			}
			else if (baseFieldType is Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base.ListFieldType)
			{
				// Recursive call to nested FieldTypes.
				var childType = baseFieldType as Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base.ListFieldType;
				// Nested list types are translated recursively down to their element type.
				result = new ListFieldType { name = childType.Name, Item = TranslateBaseFieldTypeToServerRuntime(childType.Item) };
			}
			else
			{
				// Base case
				result = new SimpleFieldType { name = baseFieldType.Name };
			}

			return result;
		}
	}
}
