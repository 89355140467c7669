using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace Elvizo.IXNEDEX.Controls.FileBrowser
{
    /// <summary>A browsing dialog over the items an <see cref="IBrowserData"/> gives: the chosen item's name and ID, the path browsed.</summary>
    public interface IBrowserForm
    {
        string Header { get; set; }

        string FullPath { get; set; }

        string FileName { get; set; }

        object FileID { get; set; }

        string PathSeparator { get; set; }

        string SelectedDataSource { get; set; }

        string SelectedMachineName { get; set; }

        bool FileExistRequired { set; }

        bool Required { set; }

        void SetBrowserData(IBrowserData data);

        void SetBrowserValidation(IBrowserValidation validation);

        void InitializeForm();

        DialogResult ShowDialog();
    }

    /// <summary>The items a browsing dialog shows: the data sources, and the items at a path of the chosen one, filtered.</summary>
    public interface IBrowserData
    {
        string Path { get; set; }

        string Filter { get; set; }

        string DataSource { get; set; }

        string MachineName { get; set; }

        string FileName { get; set; }

        object Id { get; set; }

        BrowserDataItem[] GetDataItems();

        BrowserDataItem GetDataItem();

        BrowserColumn[] GetColumnNames();

        StringCollection GetDataSources();

        bool ValidatePath(string path);

        StringCollection GetMachineNames();
    }

    /// <summary>Checks a browsing dialog's choice.</summary>
    public interface IBrowserValidation
    {
    }

    /// <summary>An item a browsing dialog lists: its shown name (in its column), its full name, its ID and whether it is a folder.</summary>
    public class BrowserDataItem
    {
        public enum itemType
        {
            Directory,
            Document
        }

        public BrowserDataItem()
        {
            Name = new BrowserDataValue();
            CreatedBy = new BrowserDataValue();
        }

        public BrowserDataValue Name { get; private set; }

        public BrowserDataValue CreatedBy { get; private set; }

        public object Id { get; set; }

        public itemType Type { get; set; }

        public bool IsDirectory { get; set; }
    }

    /// <summary>A value of an item, in the column of its name.</summary>
    public class BrowserDataValue
    {
        public string ColumnName { get; set; }

        public string Value { get; set; }
    }

    /// <summary>A column of a browsing dialog's list: its name, type, width and sorting.</summary>
    public class BrowserColumn
    {
        public string ColumnName;
        public Type ColumnType;
        public int size;
        public bool sorted;
        public SortIndicator Indicator;
    }

    /// <summary>A double-click on a cell of the browsing dialog's list, in the column of the index.</summary>
    public class CellDoubleClickEventArgs : EventArgs
    {
        public CellDoubleClickEventArgs(int columnIndex)
        {
            ColumnIndex = columnIndex;
        }

        public int ColumnIndex { get; private set; }
    }
}
