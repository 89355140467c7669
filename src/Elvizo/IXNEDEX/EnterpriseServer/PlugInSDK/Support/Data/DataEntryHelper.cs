namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Data
{
	using Elvizo.IXNEDEX.WebServiceProxies.Dataflow;
	using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
	using System.Data;

	/// <summary>
	/// Helper class for dataflow data entries
	/// </summary>
	public class DataEntryHelper
	{
		/// <summary>
		/// Gets a DataEntry item from a DataColumn and a DataRow 
		/// assuming the column's data type is compatible with one
		/// of the fieldTypes from the backend
		/// </summary>
		/// <param name="column">The la type in which to create the DataEntry</param>
		/// <param name="row">The value that should be placed into a DataEntry</param>
		/// <returns>A DataEntry item</returns>
		public static object GetDataEntryItem(DataColumn column, DataRow row)
		{
			// The lookup column's data type picks the value type; the cell value is then parsed
			// from its text.
			return GetDataEntryItem(row[column.ColumnName], SimpleFieldType.GetNameFor(column.DataType));
		}


		/// <summary>
		/// Gets a DataEntry item from a given type and the item's value
		/// </summary>
		/// <param name="item">The value that should be placed into a DataEntry</param>
		/// <param name="fieldType">The la type in which to create the DataEntry</param>
		/// <returns>A DataEntry item</returns>
		public static object GetDataEntryItem(object item, SimpleFieldType fieldType)
		{
			return GetDataEntryItem(item, fieldType.Name);
		}


		/// <summary>
		/// Gets a DataEntry item from a given type and the item's value
		/// </summary>
		/// <param name="item">The value that should be placed into a DataEntry</param>
		/// <param name="typeName">The type in which to create the DataEntry</param>
		/// <returns>A DataEntry item</returns>
		public static object GetDataEntryItem(object item, string typeName)
		{
			object result = null;

			// A value that fails to parse yields null, not a default value.
			switch (typeName)
			{
				case "boolean":
					bool booleanValue;
					// item.ToString() throws if the item is null; the default case is the only one
					// that accepts null.
					if (!bool.TryParse(item.ToString(), out booleanValue))
					{
						break;
					}

					result = new BooleanValue { value = booleanValue };
					break;

				case "double":
					double doubleValue;
					if (!double.TryParse(item.ToString(), out doubleValue))
					{
						break;
					}

					result = new DoubleValue { value = doubleValue };
					break;

				case "float":
					float floatValue;
					// Parsing follows the current culture, so decimal separators depend on machine
					// settings.
					if (!float.TryParse(item.ToString(), out floatValue))
					{
						break;
					}

					result = new FloatValue { value = floatValue };
					break;

				case "integer":
					int integerValue;
					if (!int.TryParse(item.ToString(), out integerValue))
					{
						break;
					}

					result = new IntegerValue { value = integerValue };
					break;

				case "long":
					long longValue;
					if (!long.TryParse(item.ToString(), out longValue))
					{
						break;
					}

					result = new LongValue { value = longValue };
					break;

				default:
					// Non-string items become a StringValue with a null value instead of their
					// text.
					result = new StringValue { value = item as string };
					break;
			}

			return result;
		}
	}
}
