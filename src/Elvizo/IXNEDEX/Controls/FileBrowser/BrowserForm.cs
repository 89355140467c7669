using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Elvizo.IXNEDEX.Utilities;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;

namespace Elvizo.IXNEDEX.Controls.FileBrowser
{
    /// <summary>
    /// The browsing dialog's form: the data source at the top (its tree of data sources and the
    /// path opens below it), the Up button, the list of the items at the path (a table whose
    /// columns <see cref="CreateColumns"/> makes), the filter box, Open and Cancel. Its owner
    /// lays the controls out and fills them; the form tells it of the buttons and the tree.
    /// </summary>
    public class BrowserForm : Form
    {
        public UltraTextEditor dataSourceTextEditor;
        public UltraButton folderUpButton;
        public UltraTree treeView2;
        public BrowserGrid dataItemsGrid;
        public Label filenameLabel;
        public UltraTextEditor filenameTextBox;
        public Button openButton;
        public Button cancelButton;
        public ImageList imageList1;
        public DataTable dataTable1;

        public BrowserForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            imageList1 = new ImageList();
            foreach (string name in new[] { "folder.png", "table_view_16.png", "data_connection.png", "blank.png", "folder.png" })
            {
                imageList1.Images.Add(ImageManager.GetImage(name) ?? new Bitmap(16, 16));
            }
            dataSourceTextEditor = new UltraTextEditor { Location = new Point(12, 12), Width = 440, ReadOnly = true };
            folderUpButton = new UltraButton { Location = new Point(458, 10), Size = new Size(35, 24), Text = "Up" };
            treeView2 = new UltraTree { Location = new Point(12, 36), Size = new Size(440, 150), Visible = false, ImageList = imageList1 };
            dataTable1 = new DataTable("Items");
            dataItemsGrid = new BrowserGrid { Location = new Point(12, 44), Size = new Size(480, 275) };
            filenameLabel = new Label { AutoSize = true };
            filenameTextBox = new UltraTextEditor();
            openButton = new Button { Text = "Open" };
            cancelButton = new Button { Text = "Cancel" };
            Controls.AddRange(new Control[] { treeView2, dataSourceTextEditor, folderUpButton, dataItemsGrid, filenameLabel, filenameTextBox, openButton, cancelButton });
            dataSourceTextEditor.Click += (s, e) => { treeView2.Visible = !treeView2.Visible; treeView2.BringToFront(); };
            treeView2.AfterSelect += (s, e) =>
            {
                treeView2.Visible = false;
                OntreeView2AfterSelect?.Invoke(s, e);
            };
            folderUpButton.Click += (s, e) => OnFolderUpButtonClicked?.Invoke(this, e);
            openButton.Click += (s, e) => OnOpenButtonClicked?.Invoke(this, e);
            cancelButton.Click += (s, e) => OnCancelButtonClicked?.Invoke(this, e);
            AcceptButton = openButton;
            CancelButton = cancelButton;
        }

        public event EventHandler OnFolderUpButtonClicked;

        public event EventHandler OnOpenButtonClicked;

        public event EventHandler OnCancelButtonClicked;

        public event AfterNodeSelectEventHandler OntreeView2AfterSelect;

        /// <summary>Makes a column of the items' table and list for each column, the first first.</summary>
        public void CreateColumns(BrowserColumn[] columns)
        {
            foreach (BrowserColumn column in columns)
            {
                dataTable1.Columns.Add(column.ColumnName, column.ColumnType ?? typeof(string));
            }
            dataItemsGrid.DataSource = dataTable1;
        }
    }

    /// <summary>The list of a browsing dialog, which tells of a double-click on a cell by its column.</summary>
    public class BrowserGrid : Grid
    {
        public BrowserGrid()
        {
            DoubleClickCell += (s, e) => CellDoubleClicked?.Invoke(this, new CellDoubleClickEventArgs(e.Cell.Column.Index));
        }

        public event EventHandler<CellDoubleClickEventArgs> CellDoubleClicked;
    }
}
