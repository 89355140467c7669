/*
 * Supplies a browser view with items from the plug-in data source service for a single connection.
 * GetDataItems resolves the service through Context on first use, queries it with ConnectionName,
 * Path, Filter and the access setting, and maps each item to a BrowserDataItem. Containers and
 * catalogs become directories and all other item types become documents. The view gets a single
 * name column, and its data source list holds only the connection name. Machine names, DataSource,
 * MachineName and Id return fixed values and ignore writes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;

using Elvizo.IXNEDEX.CM;
using Elvizo.IXNEDEX.Controls.FileBrowser;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource;

using Infragistics.Win.UltraWinGrid;

namespace Browser
{
    public class BrowserDatabaseData : IBrowserData
    {
        /// <summary>
        /// Set from Context on the first lookup and reused afterwards; if Context is null it stays
        /// null.
        /// </summary>
        private IDataSourceService DataSourceService {get; set;}
        public IPlugInContext Context {get; set;}

        /// <summary>
        /// Only settable through Access, and passed unchanged to every query.
        /// </summary>
        private DataSourceAccess _Access;

        /// <summary>
        /// Used both as the single column's header and as the Name column of each item, so the two
        /// match.
        /// </summary>
        private string Column_1 = BrowserResource.DatabaseBrowserColumnName;

        private string _Path = "";
        private string _Filter = "";
        private string _ItemName = "";


        public BrowserDatabaseData()
        {

        }


        /// <summary>
        /// Returns null when no service can be obtained, and otherwise returns whatever list the
        /// service returns.
        /// </summary>
        private List<DataSourceItem> FindDataSourceItems()
        {
            List<DataSourceItem> itemList = null;

            if (DataSourceService == null && Context != null)
            {
                DataSourceService = Context.GetInterface<IDataSourceService>();
            }

            if (DataSourceService != null)
            {
                itemList = DataSourceService.FindDataSourceItems(ConnectionName, _Path, _Filter, _Access);
            }
            return itemList;
        }

        public DataSourceAccess Access
        {
            set
            {
                _Access = value;
            }
        }

        public BrowserDataItem[] GetDataItems()
        {
            // A null or empty ConnectionName throws before any service lookup.
            if (String.IsNullOrEmpty(ConnectionName))
            {
                throw new Exception("Required DataSourceConnection is missing.");
            }

            List<DataSourceItem> itemList = FindDataSourceItems();
            // A null list yields a null array, which differs from the empty array returned when
            // the service finds no items.
            if (itemList == null)
            {
                return null;
            }

            // The array is sized to the whole list, so null entries in the list leave null slots
            // at the same index.
            BrowserDataItem[] dataItems = new BrowserDataItem[itemList.Count];

            for (int i = 0; i < itemList.Count; i++)
            {
                DataSourceItem dataSourceItem = itemList[i];

                if (dataSourceItem != null)
                {
                    BrowserDataItem dataItem = new BrowserDataItem();
                    // The visible name is the item's Label, while its Name goes into CreatedBy.
                    dataItem.Name.Value = dataSourceItem.Label;
                    dataItem.CreatedBy.Value = dataSourceItem.Name;
                    dataItem.Name.ColumnName = Column_1;
                    // Id holds the item type's enum value as an int.
                    dataItem.Id = (int)dataSourceItem.Type;

                    //set Type for the treeview
                    if (dataSourceItem.Type == DataSourceItemType.Container || dataSourceItem.Type == DataSourceItemType.Catalog)
                    {
                        dataItem.Type = BrowserDataItem.itemType.Directory;
                        dataItem.IsDirectory = true;
                    }
                    else
                    {
                        dataItem.Type = BrowserDataItem.itemType.Document;
                        dataItem.IsDirectory = false;
                    }
                    dataItems[i] = dataItem;
                }
            }
            return dataItems;
        }

        public BrowserDataItem GetDataItem()
        {
            return null;
        }

        public BrowserColumn[] GetColumnNames()
        {
            // A single column 290 wide, not sorted, with an ascending sort indicator.
            BrowserColumn[] columns = new BrowserColumn[1];

            BrowserColumn name = new BrowserColumn();
            name.ColumnName = Column_1;
            name.ColumnType = typeof(string);
            name.size = 290;
            name.sorted = false;
            name.Indicator = SortIndicator.Ascending;

            columns[0] = name;

            return columns;
        }

        public StringCollection GetDataSources()
        {
            StringCollection dataSources = new StringCollection();
            // A null name gives an empty collection, but an empty string is still added.
            if (ConnectionName != null)
            {
                dataSources.Add(ConnectionName);
            }
            return dataSources;
        }

        public bool ValidatePath(string path)
        {
            // Every path is accepted.
            return true;
        }

        public StringCollection GetMachineNames()
        {
            return new StringCollection();
        }

        /// <summary>
        /// Used as the query path on the next GetDataItems call.
        /// </summary>
        public string Path
        {
            get
            {
                return _Path;
            }
            set
            {
                _Path = value;
            }
        }

        public string Filter
        {
            get
            {
                return _Filter;
            }
            set
            {
                _Filter = value;
            }
        }

        public string DataSource
        {
            get
            {
                return null;
            }
            set
            {
                ;
            }
        }

        public string MachineName
        {
            get
            {
                return null;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// Always returns a boxed 0, whatever is assigned.
        /// </summary>
        public object Id
        {
            get
            {
                return 0;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// Backed by its own field; it does not affect any query.
        /// </summary>
        public string FileName
        {
            get
            {
                return _ItemName;
            }
            set
            {
                _ItemName = value;
            }
        }

        /// <summary>
        /// Required by GetDataItems and also used as the only entry returned by GetDataSources.
        /// </summary>
        public string ConnectionName { get; set; }
    }
}
