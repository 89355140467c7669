using System;
using System.Globalization;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Data;

namespace Elvizo.IXNEDEX.Dataflows.Fields
{
    /// <summary>The values of records' fields, typed by their field types.</summary>
    public static class FieldValueHelper
    {
        /// <summary>The value as the dataflow web service takes it for a field of the type.</summary>
        public static object GetDataEntryItem(object value, SimpleFieldType fieldType)
        {
            return DataEntryHelper.GetDataEntryItem(value, fieldType);
        }

        /// <summary>
        /// The text of a value read as the type names it (a number or true-or-false as the current
        /// culture writes it); the value itself when it is null, a text or doesn't read as the type.
        /// </summary>
        public static object GetDataEntryItemString(object value, string typeName)
        {
            object item = value == null ? null : DataEntryHelper.GetDataEntryItem(value, typeName);
            object typed = item == null ? null : item.GetType().GetField("value").GetValue(item);
            return typed == null || typed is string ? value : Convert.ToString(typed, CultureInfo.CurrentCulture);
        }
    }
}
