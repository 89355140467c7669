/*
 * Shows a modal picker for items in a database data source, drawing on a BrowserDatabaseData for
 * the data-source list, the column layout and each folder's items. The caller must call
 * SetBrowserData, set any properties (such as SelectedDataSource) and call InitializeForm before
 * ShowDialog. Each reload, whether from the folder-up button, a tree selection, opening a folder
 * or the Open button with no name cell active, runs through LoadDataItems. LoadDataItems fetches
 * items for the current path, fills the grid and rebuilds the data-source tree. The current
 * location lives in dataSourcePath and is read back as a string through FullPath. The chosen
 * item's path and Id come back through FileName and FileID once the dialog closes with OK.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using Elvizo.IXNEDEX.Controls.FileBrowser;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Elvizo.IXNEDEX.Controls;
using log4net;

namespace Browser
{
    public class DatabaseBrowserView : IBrowserForm
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DatabaseBrowserView));
        BrowserDatabaseData browserData;
        BrowserForm browserForm;
        private UltraTreeNode selectedHostNode = null;
        /// <summary>
        /// Filled by the FullPath setter and OpenFolder, each of which leaves at most one entry:
        /// the whole path below the data source. An empty list means the data source's root.
        /// </summary>
        ArrayList dataSourcePath = new ArrayList();
        string selectedDataSource;
        string selectedMachineName;
        string pathseparator;
        string filename;
        int typeid;
        string header;
        /// <summary>
        /// The item last picked by a grid click or the Open button; its CreatedBy value is used as
        /// the item's path.
        /// </summary>
        BrowserDataItem dataItem;
        public bool fileIsRequired = false;

        /// <summary>
        /// Index into dataItems, taken from the Tag that CreateFileList puts on each name cell.
        /// </summary>
        int cellIndex;
        bool bSortColumn1;
        SortIndicator siColumn1;
        /// <summary>
        /// Stays null until GetDataItems succeeds, and is set back to null after an item-count
        /// error.
        /// </summary>
        BrowserDataItem[] dataItems = null;
        StringCollection IOServers = null;
        BrowserColumn[] columnNames = null;
        /// <summary>
        /// Sort state for the Name, Size and Date columns, in that order; BeforeSortChange marks
        /// exactly one of them as sorted when one of those headers is clicked.
        /// </summary>
        BrowserColumn SortColumn1 = new BrowserColumn();
        BrowserColumn SortColumn2 = new BrowserColumn();
        BrowserColumn SortColumn3 = new BrowserColumn();
        
        /// <summary>
        /// Builds the hidden form and wires its buttons and tree to this view's handlers. The
        /// grid's own events are wired later, in InitializeForm.
        /// </summary>
        public DatabaseBrowserView()
        {
            browserForm = new BrowserForm();
            browserForm.ShowInTaskbar = false;
            browserForm.OnFolderUpButtonClicked += browserForm_OnFolderUpButtonClicked;
            browserForm.OntreeView2AfterSelect += browserForm_OntreeView2AfterSelect;
            browserForm.OnOpenButtonClicked += browserForm_OnOpenButtonClicked;
            browserForm.OnCancelButtonClicked += browserForm_OnCancelButtonClicked;
        }

        /// <summary>
        /// Only a BrowserDatabaseData is kept; any other type leaves browserData null.
        /// </summary>
        public void SetBrowserData(IBrowserData data)
        {
            browserData = data as BrowserDatabaseData;
        }

        public void SetBrowserValidation(IBrowserValidation validation)
        {
        }

        /// <summary>
        /// Lays out the form, builds the grid columns from browserData and loads the first listing.
        /// It needs browserData, and it needs SelectedDataSource set beforehand if a non-default
        /// source is wanted.
        /// </summary>
        public void InitializeForm()
        {
            browserForm.ClientSize = new Size(505, 400);
            browserForm.Location = new Point(0, 0);
            browserForm.MaximizeBox = false;
            /// Resize and locate controls within the form
            /// Grid
            browserForm.dataItemsGrid.Size = new Size(480, 275);
            /// FilenameTextBox and FilenameLabel
            browserForm.filenameLabel.Location = new Point(browserForm.dataItemsGrid.Left,
                                                         browserForm.dataItemsGrid.Size.Height + 50);


            /// OpenButton
            browserForm.openButton.Location = new Point(browserForm.dataItemsGrid.Right - browserForm.openButton.Width,
                                                      browserForm.dataItemsGrid.Size.Height + 50);
            /// CancelButton
            browserForm.cancelButton.Location = new Point(browserForm.openButton.Left,
                                                        browserForm.openButton.Location.Y + 30);

            /// Filename label and textbox
            browserForm.filenameTextBox.Width = browserForm.openButton.Left -
                                             browserForm.filenameLabel.Right - 30;
            browserForm.filenameTextBox.Location = new Point(browserForm.filenameLabel.Right + 5,
                                                          browserForm.dataItemsGrid.Size.Height + 50);
            browserForm.filenameLabel.Text = BrowserResource.FilterText;
            SortColumn1.sorted = true;
            SortColumn1.Indicator = SortIndicator.Ascending;

            // Grid columns match columnNames by position, so the loop below sizes column i from
            // columnNames[i]. The two extra columns are added only after the loop, so they are
            // never indexed into columnNames.
            columnNames = browserData.GetColumnNames();
            browserForm.CreateColumns(columnNames);

            int i = 0;
            foreach (UltraGridColumn col in browserForm.dataItemsGrid.DisplayLayout.Bands[0].Columns)
            {
                col.Width = columnNames[i].size;
                // Every column except the first (name) column is disabled and drawn in a fixed
                // blue. Clicks and double-clicks act only on column index 0.
                if (col.Header.Caption != columnNames[0].ColumnName)
                {
                    col.CellActivation = Activation.Disabled;
                    col.CellAppearance.ForeColorDisabled = Color.FromArgb(0, 78, 152);
                }
                i++;
            }

            // NameSorted holds a "0" or "1" prefix plus the name, and the grid sorts by it in
            // place of Name. FullPath holds the item's CreatedBy value. Both columns are hidden.
            DataColumn NameSorted = new DataColumn("NameSorted");
            DataColumn FullPath = new DataColumn("FullPath");
            browserForm.dataTable1.Columns.AddRange(new DataColumn[2] {NameSorted, FullPath});

            browserForm.dataItemsGrid.DisplayLayout.Bands[0].Columns["FullPath"].Hidden = true;
            browserForm.dataItemsGrid.DisplayLayout.Bands[0].Columns["NameSorted"].Hidden = true;
            browserForm.dataItemsGrid.DisplayLayout.Bands[0].Columns["NameSorted"].SortIndicator = SortIndicator.Ascending;
            browserForm.filenameTextBox.AfterEnterEditMode += new EventHandler(filenameTextBox_AfterEnterEditMode);
            browserForm.folderUpButton.Appearance.ImageHAlign = HAlign.Center;
            browserForm.folderUpButton.Appearance.ImageVAlign = VAlign.Middle;
            browserForm.folderUpButton.Appearance.Image = browserForm.imageList1.Images[4];
            browserForm.folderUpButton.Appearance.BorderColor = Color.White;
            browserForm.dataItemsGrid.Click += new System.EventHandler(this.dataItemsGrid_Click);
            browserForm.dataItemsGrid.CellDoubleClicked += dataItemsGrid_CellDoubleClicked;
            browserForm.dataItemsGrid.AfterSortChange += new BandEventHandler(dataItemsGrid_AfterSortChange);
            browserForm.dataItemsGrid.BeforeSortChange += new BeforeSortChangeEventHandler(dataItemsGrid_BeforeSortChange);
            // The order matters: the data sources must be loaded before LoadIOServers builds the
            // tree, and the tree must exist before LoadDataItems rebuilds it.
            GetDataSources();
            LoadIOServers();
            LoadDataItems();
            
        }

        /// <summary>
        /// Shows the form modally, disposes of it and returns the result that OpenFile or the
        /// Cancel handler set.
        /// </summary>
        public DialogResult ShowDialog()
        {
            browserForm.ShowDialog();
            browserForm.Dispose();
            return browserForm.DialogResult;
        }

        public string Header {
            get {
                return header;
            }
            set {
                header = value;
                browserForm.Text = header;
            }
        }

        public string FullPath {
            get {
                return BuildFullPath();
            }
            set {
                // The path below the data source is kept as one entry, as OpenFolder keeps it; a
                // tree node's path begins with the data source's node, which is left out.
                dataSourcePath.Clear();
                string path = value ?? "";
                path = path.Substring(path.IndexOf('\\') + 1).TrimEnd('/');
                if (path.Trim('/').Length > 0) {
                    dataSourcePath.Add(path);
                }
            }
        }

        public string FileName {
            get {
                return filename;
            }
            set {
                filename = value;
            }
        }

        /// <summary>
        /// The setter casts with (int), so only a boxed int is accepted; the getter returns typeid
        /// boxed.
        /// </summary>
        public object FileID {
            get {
                return typeid;
            }
            set {
                typeid = (int)value;
            }
        }

        public string PathSeparator {
            get {
                return pathseparator;
            }
            set {
                pathseparator = value;
            }
        }

        public string SelectedDataSource {
            get {
                return selectedDataSource;
            }
            set {
                selectedDataSource = value;
            }
        }

        public string SelectedMachineName {
            get {
                return selectedMachineName;
            }
            set {
                selectedMachineName = value;
            }
        }

        /// <summary>
        /// FileExistRequired and Required both write the same field.
        /// </summary>
        public bool FileExistRequired {
            set {
                fileIsRequired = value;
            }
        }

        public bool Required {
            set {
                fileIsRequired = value;
            }
        }

        /// <summary>
        /// Clears the rows and fetches items, falling back through FindNextFolder when browserData
        /// rejects the path. It then enables folder-up only below the root, refills the grid and
        /// rebuilds the tree.
        /// </summary>
        void LoadDataItems()
        {
            browserForm.dataTable1.Rows.Clear();
            
            if (!IsValidPath(FullPath))
            {
                FindNextFolder();
            }
            else
            {
                GetDataItems();
            }

            if (IsRootDirectory()) {
                browserForm.folderUpButton.Enabled = false;
            } else {
                browserForm.folderUpButton.Enabled = true;
            }
            CreateFileList();
            UpdateDataSourceTree();
        }
        /// <summary>
        /// Passes the current path, the filter text, the data source and the file name to
        /// browserData before fetching. It shows a wait cursor during the fetch.
        /// </summary>
        void GetDataItems()
        {
            browserData.Path = FullPath;
            browserData.Filter = GetFilter();
            browserData.DataSource = this.SelectedDataSource;
            browserData.FileName = this.FileName;
            Cursor.Current = Cursors.WaitCursor;
            Cursor.Show();
            try
            {
                dataItems = browserData.GetDataItems();
            }
            catch (Exception e) {
                if (e.Message.Contains("Item count exceeds maximum")) {
                    log.Error("Item count error", e);
                    dataItems = null;
                    Elvizo.IXNEDEX.CM.MessageBox.ShowError(BrowserResource.ItemCountError);
                } else {
                    throw new Exception(BrowserResource.UnableOpenDBError);
                }
                filename = "";
            }
            Cursor.Current = Cursors.Default;
            Cursor.Show();
        }

        void GetDataSources()
        {
            IOServers = browserData.GetDataSources();
        }

        /// <summary>
        /// Rebuilds the root nodes from IOServers, skipping nulls, and selects the first node by
        /// default. A non-empty selectedDataSource must name an existing node, or an exception is
        /// thrown.
        /// </summary>
        void LoadIOServers()
        {
            browserForm.treeView2.Nodes.Clear();
            if (IOServers.Count > 0) {
                foreach (string server in IOServers) {
                    if (server == null) {
                        continue;
                    }
                    UltraTreeNode node = browserForm.treeView2.Nodes.Add(server);
                    node.LeftImages.Add(2);
                    node.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
                }
                selectedHostNode = browserForm.treeView2.Nodes[0];
            }

            if (selectedDataSource != "" && selectedDataSource != null) {
                if (browserForm.treeView2.Nodes.Exists(selectedDataSource)) {
                    selectedHostNode = browserForm.treeView2.Nodes[selectedDataSource];
                } else {
                    throw new Exception(String.Format(BrowserResource.InvalidSourceError, selectedDataSource));
                }
            }
            // Uses selectedHostNode, which is set only when IOServers has at least one entry.
            browserForm.dataSourceTextEditor.Text = selectedHostNode.Text;
            browserForm.dataSourceTextEditor.Appearance.Image = selectedHostNode.LeftImages[0];
        }

        bool IsRootDirectory()
        {
            if (dataSourcePath.Count > 0) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the data source before validating. Any exception from ValidatePath counts as an
        /// invalid path.
        /// </summary>
        bool IsValidPath(string path)
        {
            bool bValidPath = true;
            browserData.DataSource=SelectedDataSource;
            try
            {
                bValidPath = browserData.ValidatePath(path);
            }
            catch
            {
                bValidPath = false;
            }
            return bValidPath;
        }

        /// <summary>
        /// Adds one row per item, putting folders under the "0" prefix and files under "1" in
        /// NameSorted. Sorting ascending therefore lists every folder before every file. For
        /// example, folder "Zeta" becomes "0Zeta" and file "Alpha" becomes "1Alpha", so Zeta comes
        /// first.
        /// </summary>
        void CreateFileList()
        {
             if ((dataItems != null) && (dataItems.Length != 0)) {
                for (int i=0; i < dataItems.Length; i++) {
                    DataRow Row = browserForm.dataTable1.NewRow();
                    Row[dataItems[i].Name.ColumnName] = dataItems[i].Name.Value;
                    Row["FullPath"] = dataItems[i].CreatedBy.Value;
                    if (dataItems[i].IsDirectory)
                    {
                        Row["NameSorted"] = "0"+ dataItems[i].Name.Value;
                    }
                    else
                    {
                        Row["NameSorted"] = "1"+ dataItems[i].Name.Value;
                    }
                    browserForm.dataTable1.Rows.Add(Row);
                    // Reads the grid row at the same index as the row just added. Each name cell
                    // gets image 0 for a folder or 1 for a file. Its Tag gets the item's index in
                    // dataItems, which stays valid after the grid re-sorts.
                    UltraGridRow gridRow = browserForm.dataItemsGrid.Rows[i];
                    if (dataItems[i].IsDirectory) {
                        gridRow.Cells[dataItems[i].Name.ColumnName].Appearance.Image = 0;
                    } else {
                        gridRow.Cells[dataItems[i].Name.ColumnName].Appearance.Image = 1;
                    }
                    gridRow.Cells[dataItems[i].Name.ColumnName].Tag = i;
                }
                // Re-applies whichever of the Name, Size or Date sorts was last chosen. The first
                // row is then activated and deactivated again.
                SortBySelectedColumn();
                browserForm.dataItemsGrid.Rows[0].Activated = true;
                browserForm.dataItemsGrid.Rows[0].Activated = false;
             }
        }

        /// <summary>
        /// Replaces the path with the folder's CreatedBy value as a single entry, then reloads.
        /// </summary>
        void OpenFolder()
        {
            dataSourcePath.Clear();
            dataSourcePath.Add(dataItem.CreatedBy.Value);
            LoadDataItems();
        }
        
        /// <summary>
        /// Closes the dialog with OK only when a path has been put in filename. With an empty
        /// filename the dialog stays open.
        /// </summary>
        void OpenFile()
        {
           if (filename != "") {
              browserForm.DialogResult = DialogResult.OK;
              browserForm.Close();
           }
        }

        /// <summary>
        /// Checks the three flags in order Name, Size, Date and applies the first one that is set.
        /// For Name, the hidden NameSorted column is sorted so that folders stay grouped.
        /// </summary>
        void SortBySelectedColumn()
        {
            if (SortColumn1.sorted) {
                browserForm.dataItemsGrid.DisplayLayout.Bands[0].Columns["NameSorted"].SortIndicator = SortColumn1.Indicator;
            } else if (SortColumn2.sorted) {
                browserForm.dataItemsGrid.DisplayLayout.Bands[0].Columns["Size"].SortIndicator = SortColumn2.Indicator;
            } else if (SortColumn3.sorted) {
                browserForm.dataItemsGrid.DisplayLayout.Bands[0].Columns["Date"].SortIndicator = SortColumn3.Indicator;
            }
        }

        /// <summary>
        /// Shortens the single path entry through RemoveLastPath; the caller reloads afterwards.
        /// </summary>
        void GoUpAFolder()
        {
            if (!IsRootDirectory()) {
                RemoveLastPath(dataSourcePath);
            } else {
                // At the root there is nothing above, so going up only reloads the current view.
                FullPath = "";
            }
        }

        /// <summary>
        /// Below the root, retries GetDataItems, dropping the last path entry after each failure
        /// until a fetch succeeds.
        /// </summary>
        void FindNextFolder()
        {
            bool bValid = false;
            if (!IsRootDirectory()) {
                while (!(bValid)) {
                    try {
                        GetDataItems();
                        bValid = true;
                    } catch {
                        bValid = false;
                        dataSourcePath.RemoveAt(dataSourcePath.Count-1);
                    }
                }
            }
        }

        /// <summary>
        /// Calls LoadIOServers, which resets selectedHostNode, then hangs one nested node per path
        /// entry under the host node. The text box shows the deepest node, or the host itself at
        /// the root.
        /// </summary>
        void UpdateDataSourceTree()
        {
            LoadIOServers();
            selectedHostNode.Nodes.Clear();
            if (!IsRootDirectory()) {
                UltraTreeNode node = selectedHostNode;
                node.Expanded = true;
                for (int i = 0; i < dataSourcePath.Count; i++) {
                    string fileName = (string)dataSourcePath[i];
                    UltraTreeNode pathNode = new UltraTreeNode();
                    pathNode.Text = fileName;
                    pathNode.Expanded = true;
                    pathNode.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
                    pathNode.LeftImages.Add(0);
                    node.Nodes.AddRange(new UltraTreeNode[] { pathNode });
                    node = pathNode;
                }
                browserForm.dataSourceTextEditor.Text = node.Text;
                browserForm.dataSourceTextEditor.Appearance.Image = node.LeftImages[0];
            } else {
                browserForm.dataSourceTextEditor.Text = selectedHostNode.Text;
                browserForm.dataSourceTextEditor.Appearance.Image = selectedHostNode.LeftImages[0];
            }
        }

        /// <summary>
        /// True only when the active cell is in the name column.
        /// </summary>
        bool IsCellActive()
        {
            UltraGridCell cell = browserForm.dataItemsGrid.ActiveCell;
            if (cell == null) {
                return false;
            }
            if (cell.Column.Index != 0) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads dataItems at cellIndex, so cellIndex must already point at the chosen item.
        /// </summary>
        bool IsObjectDirectory()
        {
            if (!dataItems[cellIndex].IsDirectory) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A click on a name cell records its item and Id and labels the Open button Select for a
        /// file or Open for a folder. Clicks on other columns, or with no active cell, are ignored.
        /// </summary>
        void dataItemsGrid_Click(object sender, EventArgs e)
        {
            UltraGridCell cell = browserForm.dataItemsGrid.ActiveCell;

            if (cell == null) {
                return;
            }
            if (cell.Column.Index != 0) {
                return;
            }
            cell.Selected = true;
            
            cellIndex = (int)cell.Tag;
            
            if (!dataItems[cellIndex].IsDirectory)
                {browserForm.openButton.Text = BrowserResource.SelectText;}
            else
                {browserForm.openButton.Text = BrowserResource.OpenText;}
            
            dataItem = dataItems[cellIndex];
            FileID = dataItems[cellIndex].Id;
            cellIndex = (int)cell.Tag;
            
        }

        /// <summary>
        /// When BeforeSortChange flagged a Name click, this flips NameSorted from the last recorded
        /// state: Ascending becomes Descending, and None or Descending becomes Ascending. It then
        /// stores the new state for the next click.
        /// </summary>
        void dataItemsGrid_AfterSortChange(object sender, BandEventArgs e)
        {
            // dataItems is null until GetDataItems has succeeded, so a sort before a load does
            // nothing.
            if (dataItems != null && dataItems.Length != 0) {
                if (bSortColumn1) {
                    switch (siColumn1) {
                        case SortIndicator.Ascending:
                            browserForm.dataItemsGrid.DisplayLayout.Bands[0].Columns["NameSorted"].SortIndicator = SortIndicator.Descending;
                            break;
                        case SortIndicator.None:
                        case SortIndicator.Descending:
                            browserForm.dataItemsGrid.DisplayLayout.Bands[0].Columns["NameSorted"].SortIndicator = SortIndicator.Ascending;
                            break;
                    }
                }
                siColumn1 = browserForm.dataItemsGrid.DisplayLayout.Bands[0].Columns["NameSorted"].SortIndicator;
                SortColumn1.Indicator = browserForm.dataItemsGrid.DisplayLayout.Bands[0].Columns["NameSorted"].SortIndicator;
                browserForm.dataItemsGrid.Rows[0].Activated = true;
                browserForm.dataItemsGrid.Rows[0].Activated = false;
            }
        }

        /// <summary>
        /// A click on the Name header clears the grid's own sorted columns, so the flip in
        /// AfterSortChange applies to NameSorted in place of Name. A Size or Date click only
        /// records which column is sorted, so SortBySelectedColumn can re-apply it after a reload.
        /// </summary>
        void dataItemsGrid_BeforeSortChange(object sender, BeforeSortChangeEventArgs e)
        {
            bSortColumn1 = false;
            if (e.SortedColumns[0].Header.Caption == "Name") {
                e.SortedColumns.Clear();
                bSortColumn1 = true;
                SortColumn1.sorted = true;
                SortColumn2.sorted = false;
                SortColumn3.sorted = false;
            } else {
                if (e.SortedColumns[0].Header.Caption == "Size") {
                    SortColumn2.sorted = true;
                    SortColumn1.sorted = false;
                    SortColumn3.sorted = false;
                } else {
                    if (e.SortedColumns[0].Header.Caption == "Date") {
                        SortColumn3.sorted = true;
                        SortColumn2.sorted = false;
                        SortColumn1.sorted = false;
                    }
                }
            }
        }

        /// <summary>
        /// Typing in the filter box clears the active name cell. IsCellActive is then false, so the
        /// Open button reloads with the filter and does not open the earlier item.
        /// </summary>
        void filenameTextBox_AfterEnterEditMode(object sender, EventArgs e)
        {
            UltraGridCell cell = browserForm.dataItemsGrid.ActiveCell;
            if (cell == null) {
                return;
            }
            if (cell.Column.Index != 0) {
                return;
            }
            cell.Selected = false;
            cell.Activated = false;
        }
        
        /// <summary>
        /// Changes the path first, then reloads with it.
        /// </summary>
        void browserForm_OnFolderUpButtonClicked (object sender, EventArgs e)
        {
            GoUpAFolder();
            LoadDataItems();
        }
        
        /// <summary>
        /// A root-level node switches the data source and goes to its root. A deeper node sets the
        /// path from the node's own tree path. Either way the grid and tree are then reloaded.
        /// </summary>
        void browserForm_OntreeView2AfterSelect(object sender, SelectEventArgs e)
        {
            if (e.NewSelections.Count == 0) {
               return;
            }
            if (e.NewSelections[0].IsRootLevelNode) {
               selectedHostNode = e.NewSelections[0];
               SelectedDataSource = selectedHostNode.Text;
               // An empty path goes back to the data source's root.
               FullPath = "";
            } else {
               string Path = e.NewSelections[0].FullPath;
               // Child tree nodes build a path of the form "//" + the node's FullPath + the
               // separator; the FullPath setter keeps the path below the data source's node.
               Path = "//"+Path+PathSeparator;
               FullPath = Path;
            }
            browserForm.dataSourceTextEditor.Text = e.NewSelections[0].Text;
            browserForm.dataSourceTextEditor.Appearance.Image = e.NewSelections[0].LeftImages[0];
            LoadDataItems();
            this.browserForm.dataSourceTextEditor.Focus();
            this.browserForm.dataSourceTextEditor.SelectAll();
        }

        /// <summary>
        /// Clears filename first, so OpenFile closes the dialog only for a file picked on this
        /// click. With no active name cell, this reloads the grid using the current filter text.
        /// </summary>
        void browserForm_OnOpenButtonClicked(object sender, EventArgs e)
        {
            filename = "";
            if (IsCellActive()) {
                // IsObjectDirectory reads cellIndex, which is taken here from the active cell,
                // so a row reached with the keyboard is used as well.
                cellIndex = (int)browserForm.dataItemsGrid.ActiveCell.Tag;
                dataItem = dataItems[cellIndex];
                FileID = dataItem.Id;
                if (!IsObjectDirectory()){
                    filename = dataItem.CreatedBy.Value;
                    OpenFile();
                } else {
                    OpenFolder();
                }
            } else {
                LoadDataItems();
            }
        }

        void browserForm_OnCancelButtonClicked(object sender, EventArgs e)
        {
            browserForm.DialogResult = DialogResult.Cancel;
            browserForm.Close();
        }
        
        /// <summary>
        /// Acts only on the name column with an active name cell. It uses cellIndex and dataItem as
        /// last set by dataItemsGrid_Click or the Open button.
        /// </summary>
        void dataItemsGrid_CellDoubleClicked(object sender, CellDoubleClickEventArgs e)
        {
            if (e.ColumnIndex != 0) {
                return;
            }
            if (!IsCellActive()) {
                return;
            }

            if (!IsObjectDirectory()){
                filename = dataItem.CreatedBy.Value;
                OpenFile();
            } else {
                OpenFolder();
            }
        }

        /// <summary>
        /// Prefixes each entry with "/": for example, an entry "a/b" gives "/a/b". An empty list
        /// gives "".
        /// </summary>
        string BuildFullPath()
        {
            string Path = "";
            if (!IsRootDirectory() && (dataSourcePath.Count > 0)) {
                foreach (string i in dataSourcePath) {
                    Path = Path + "/"+i;
                }
            }
            return Path;
        }

        /// <summary>
        /// Looks only at the first entry and cuts it at its last '/'. For example, "a/b/c" becomes
        /// "a/b". Both "/a" (slash at position 0) and "a" (no slash) clear the list, which is the
        /// root.
        /// </summary>
        void RemoveLastPath(ArrayList path)
        {
            if (path != null) {
                if (path.Count > 0) {
                    string lastPath = path[0] as string;
                    if (lastPath != null) {
                        int pos = lastPath.LastIndexOf('/');
                        if (pos > -1) {
                            string temp = lastPath.Substring(0, pos);
                            path.Clear();
                            if (pos > 0) {
                                path.Add(temp);
                            }
                        } else {
                            path.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Whatever is typed in the file-name box is sent as the item filter on each fetch.
        /// </summary>
        string GetFilter()
        {
            return browserForm.filenameTextBox.Text;
        }
    }
}
