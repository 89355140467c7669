using System;
using System.IO;
using System.Collections.Generic;

using Elvizo.IXNEDEX.ClientInterfaces;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using Elvizo.IXNEDEX.Dataflows;
using Elvizo.IXNEDEX.Dataflows.Channels;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Data;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection
{
    /// <summary>
    /// Pairs a canvas inspection point with the channel it sits on and keeps that point's grid
    /// layout and column sort state.
    /// </summary>
    public class InspectionPointData
    {
        #region Constants

        /// <summary>
        /// Table key for the top-level header list; nested keys are built from it, so a field
        /// literally named this would clash.
        /// </summary>
        private const string topLevelFieldDefaultKey = "default"; 

        #endregion

        #region Constructor

        public InspectionPointData()
        {
            SortedColumns = new Dictionary<string, bool>();
            DataflowChannel = null;
            InspectionPont = null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Top level field default key for storing the header names
        /// </summary>
        public string TopLevelFieldDefaultKey
        {
            get
            {
                return topLevelFieldDefaultKey;
            }
        }

        /// <summary>
        /// Inspection Point ID
        /// </summary>
        public string InspectionPointID
        {
            get
            {
                // Throws when InspectionPont has not been set, since the constructor leaves it
                // null.
                return InspectionPont.ID;
            }
        }

        /// <summary>
        /// Inspection Point's Name
        /// </summary>
        public string InspectionPointName
        {
            get
            {
                var retVal = string.Empty;
                var cip = InspectionPont as CanvasInspectionPoint;

                if (cip != null)
                {
                    retVal = cip.Text;
                }

                return retVal;
            }
        }

        /// <summary>
        /// Get or set the inspection point
        /// </summary>
        public ICanvasInspectionPoint InspectionPont { get; set; }

        /// <summary>
        /// Get the inspection point's channel ID
        /// </summary>
        public string DataflowChannelID
        {
            get
            {
                // Throws when DataflowChannel has not been set, since the constructor leaves it
                // null.
                return DataflowChannel.ID;
            }
        }

        /// <summary>
        /// Get or set the inspection point's dataflow channel
        /// </summary>
        public IDataflowChannel DataflowChannel { get; set; }

        /// <summary>
        /// Check whether the inspection point is after mapping component
        /// </summary>
        public bool IsAfterMapping
        {
            get
            {
                // Points whose icon is not a CanvasInspectionPoint count as after mapping.
                var isAfterMapping = true;
                var cip = InspectionPont as CanvasInspectionPoint;
                if (cip != null)
                {
                    isAfterMapping = cip.IsInputChannel;
                }

                return isAfterMapping;
            }
        }

        /// <summary>
        /// Get field rename algorithms of the channel as list
        /// </summary>
        public List<FieldRename> FieldRenames
        {
            get
            {
                // Built afresh on each read and may be null, so callers must check for null.
                return GetFieldRenames();
            }
        }

        /// <summary>
        /// Field sort direction for the Inspection Point;
        /// </summary>        
        public Dictionary<string, bool> SortedColumns { get; private set; } 

        /// <summary>
        /// Get or set the inspection point's layout 
        /// </summary>
        public MemoryStream Layout { get; set; }

        #endregion

        #region Private Functions

        private List<FieldRename> GetFieldRenames()
        {
            List<FieldRename> fieldRenames = null;

            var channel = DataflowChannel as Channel;

            // Renames apply only after the mapping; points before it see the raw field names, so
            // the result is null.
            if (channel != null && IsAfterMapping)
            {
                fieldRenames = channel.FieldRenames;
            }

            return fieldRenames;
        } 
        
       #endregion

        #region Public Functions

        /// <summary>
        /// Get all of the data fields for the Inspection Point
        /// </summary>
        public Dictionary<string, InspectionFieldInfo> GetAllFieldNames(Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Data.data_map[] dataMaps)
        {
            Dictionary<string, InspectionFieldInfo> allFields = GetAllFieldNamesFromDataMaps(dataMaps);

            // sort all list entries
            foreach (var fieldInfoEnty in allFields)
            {
                List<string> childFieldNamesList = fieldInfoEnty.Value.ChildFieldNames;

                // Only child lists are sorted; dictionary key order is left as entries were added.
                if (childFieldNamesList.Count > 1)
                    childFieldNamesList.Sort();
            }

            return allFields;
        }

        /// <summary>
        /// Get all field names from Data Maps
        /// </summary>
        /// <param name="dataMaps">List of data maps</param>
        /// <returns>A table containing all Data Fields organized by entity for the Inspection Point</returns>
        private Dictionary<string, InspectionFieldInfo> GetAllFieldNamesFromDataMaps(IEnumerable<Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Data.data_map> dataMaps)
        {
            var allFieldsTable = new Dictionary<string, InspectionFieldInfo>();

            // store all of the top level fields for the first pair of field headers
            var topLevelFieldInfo = new InspectionFieldInfo();
            var topLevelFieldNamesList = topLevelFieldInfo.ChildFieldNames;

            // The top-level entry is always present, even with no data maps, so callers can look
            // it up unconditionally.
            allFieldsTable.Add(topLevelFieldDefaultKey, topLevelFieldInfo);

            // get and store all data fields organized by entity
            foreach (var dataMap in dataMaps)
            {
                foreach (var topLevelField in dataMap.fields)
                {
                    // The same top-level field may occur in several maps; each name is listed
                    // once.
                    if (!topLevelFieldNamesList.Contains(topLevelField.name))
                    {
                        topLevelFieldNamesList.Add(topLevelField.name);
                    }

                    GetChildFieldNames(allFieldsTable, topLevelField, topLevelFieldDefaultKey);
                }
            }

            return allFieldsTable;
        }

        /// <summary>
        /// Get the child field names for a data field recursively
        /// </summary>
        /// <param name="allFieldsTable">Structure where all field names are being stored</param>
        /// <param name="dataField">Data field for which the child field names are being searched</param>
        /// <param name="parentName">Parent field name</param>
        private void GetChildFieldNames(IDictionary<string, InspectionFieldInfo> allFieldsTable, Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Data.field dataField, string parentName)
        {
            var fieldItem = dataField.Item;
            GetChildItemFieldNames(allFieldsTable, fieldItem, parentName, dataField.name);
        }

        /// <summary>
        /// Get the child field names for a data item recursively
        /// </summary>
        /// <param name="allFieldsTable">Structure where all field names are being stored</param>
        /// <param name="dataItem">Data item for which the child field names are being searched</param>
        /// <param name="parentName">Parent field name</param>
        /// <param name="name">Data field name</param>
        private void GetChildItemFieldNames(IDictionary<string, InspectionFieldInfo> allFieldsTable, 
            object dataItem, string parentName, string name)
        {
            // Only structured items (items or data_map) get a table entry; plain values add
            // nothing here.
            if (dataItem is Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Data.items 
                || dataItem is Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Data.data_map)
            {
                // Nested keys chain names with '-': field "Address" under "Customer" gives
                // "Customer-Address", while a top-level field keeps its own name.
                var structName = (parentName.Equals(topLevelFieldDefaultKey)) ? name : parentName + "-" + name;

                // check if the struct name has already been added
                InspectionFieldInfo fieldInfo;
                // A struct seen again in another map merges into the existing entry, so its
                // children form a union.
                if (allFieldsTable.ContainsKey(structName))
                {
                    fieldInfo = allFieldsTable[structName];
                }
                else
                {
                    fieldInfo = new InspectionFieldInfo
                    {
                        ParentField = parentName
                    };

                    allFieldsTable.Add(structName, fieldInfo);
                }

                var childFieldNamesList = fieldInfo.ChildFieldNames;

                var itemField = dataItem as Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Data.items;

                if (dataItem is Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Data.items)
                {
                    var itemFields = itemField.Items;
                    if (itemFields != null)
                    {
                        foreach (var childItemField in itemFields)
                        {
                            var childDataMap = childItemField as Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Data.data_map;
                            if (childDataMap != null)
                            {
                                GetChildFieldNamesForDataMap(allFieldsTable, 
                                    childDataMap, childFieldNamesList, structName);
                            }
                            else
                            {
                                var itemField2 = childItemField as Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Data.items;
                                if (itemField2 != null)
                                {
                                    // The nested items are keyed under name as both parent and
                                    // child, giving "Name-Name" rather than a key built from
                                    // structName.
                                    GetChildItemFieldNames(allFieldsTable, itemField2, name, name); 
                                }

                                // Non-map children add the enclosing field's own name to its child
                                // list.
                                if (!childFieldNamesList.Contains(name))
                                {
                                    childFieldNamesList.Add(name);
                                }
                            }
                        }
                    }
                }
                else if (dataItem is Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Data.data_map)
                {
                    var childDataMap = dataItem as Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Data.data_map;
                    GetChildFieldNamesForDataMap(allFieldsTable, childDataMap, childFieldNamesList, structName);
                }
            }
        }

        /// <summary>
        /// Extract all of the child field names for a data maps recursively
        /// </summary>
        /// <param name="allFieldsTable">Structure where all field names are being stored</param>
        /// <param name="childDataMap">Child element of type data-map to be investigated</param>
        /// <param name="childFieldNamesList">List where to add all discovered child fields</param>
        /// <param name="tableKey">Table key of the parent field</param>
        private void GetChildFieldNamesForDataMap(IDictionary<string, InspectionFieldInfo> allFieldsTable, 
            Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Data.data_map childDataMap, 
            ICollection<string> childFieldNamesList, string tableKey)
        {
            foreach (var childItemField in childDataMap.fields)
            {
                // Child names are listed once per struct, however many maps repeat them.
                if (!childFieldNamesList.Contains(childItemField.name))
                {
                    childFieldNamesList.Add(childItemField.name);
                }

                // Recurse with this struct's key as parent, so deeper keys extend the chain.
                GetChildFieldNames(allFieldsTable, childItemField, tableKey);
            }
        } 

        #endregion
    }
}
