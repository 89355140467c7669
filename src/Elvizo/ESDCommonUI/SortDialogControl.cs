/*
 * Builds a WinForms editor for a list of sort keys: a grid with one row per key, buttons to add,
 * remove and reorder rows, and a group of numeric and check box options. The DataSource and
 * SortConfiguration setters fill the grid and the options, and the DataSource getter reads the
 * rows back into new SortColumn objects. The shared setting flag is raised while the control fills
 * itself, so those fills raise no ContentChanged and do not write the options back. Every user
 * edit, button click or option change ends in OnContentChanged, and each step that changes rows or
 * the current row then calls EnableButtons.
 */
namespace Elvizo.ESDCommonUI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;

    /// <summary>
    /// Edits the keys that records are sorted by: one row per key, in order of precedence, with the
    /// column (chosen from ColumnValues), the order (ascending or descending), the type and the
    /// trimming of its values. The advanced options (shown while AllowAdvancedOptions is set) edit
    /// the sort's caches and compression (SortConfiguration). ContentChanged tells of each change
    /// the user makes.
    /// </summary>
    public class SortDialogControl : Elvizo.IXNEDEX.Controls.UserControl
    {
        /// <summary>
        /// These exact strings are the order column's only items and are what the DataSource getter
        /// writes to SortColumn.Order; AddRow maps any other incoming order onto one of them.
        /// </summary>
        private const string ASCENDING = "ascending";
        private const string DESCENDING = "descending";

        private readonly DataGridView sortGrid = new DataGridView();
        private readonly DataGridViewComboBoxColumn nameColumn = new DataGridViewComboBoxColumn();
        private readonly DataGridViewComboBoxColumn orderColumn = new DataGridViewComboBoxColumn();
        private readonly DataGridViewTextBoxColumn typeColumn = new DataGridViewTextBoxColumn();
        private readonly DataGridViewComboBoxColumn trimColumn = new DataGridViewComboBoxColumn();
        private readonly System.Windows.Forms.Button addButton = new System.Windows.Forms.Button();
        private readonly System.Windows.Forms.Button removeButton = new System.Windows.Forms.Button();
        private readonly System.Windows.Forms.Button upButton = new System.Windows.Forms.Button();
        private readonly System.Windows.Forms.Button downButton = new System.Windows.Forms.Button();
        private readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
        private readonly GroupBox advancedGroupBox = new GroupBox();
        private readonly NumericUpDown internalCacheEditor = new NumericUpDown();
        private readonly NumericUpDown externalCacheEditor = new NumericUpDown();
        private readonly CheckBox compressedCheckBox = new CheckBox();

        /// <summary>
        /// Never null, because the ColumnValues setter turns null into an empty array; this lets
        /// RefreshNameItems and AddButton_Click enumerate it without a check.
        /// </summary>
        private string[] columnValues = new string[0];
        /// <summary>
        /// Holds the very object given to the SortConfiguration setter, so AdvancedOption_Changed
        /// writes the user's edits into the caller's object rather than into a copy.
        /// </summary>
        private SortConfiguration sortConfiguration;
        private bool readOnly;
        /// <summary>
        /// True only inside the DataSource and SortConfiguration setters; OnContentChanged and
        /// AdvancedOption_Changed do nothing while it is set.
        /// </summary>
        private bool setting;

        public SortDialogControl()
        {
            nameColumn.HeaderText = "Column";
            nameColumn.FillWeight = 200;
            orderColumn.HeaderText = "Order";
            orderColumn.Items.AddRange(ASCENDING, DESCENDING);
            typeColumn.HeaderText = "Type";
            trimColumn.HeaderText = "Trim";
            // The empty first item means "no trim": the DataSource getter leaves TrimSpecified
            // false for it, and AddRow falls back to it. The other items are exactly the TrimType
            // names, so Enum.Parse in the getter always succeeds.
            trimColumn.Items.Add("");
            trimColumn.Items.AddRange(Enum.GetNames(typeof(TrimType)));
            foreach (DataGridViewComboBoxColumn column in new[] { nameColumn, orderColumn, trimColumn })
            {
                column.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
            }

            sortGrid.Columns.AddRange(nameColumn, orderColumn, typeColumn, trimColumn);
            sortGrid.Dock = DockStyle.Fill;
            sortGrid.AllowUserToAddRows = false;
            sortGrid.AllowUserToDeleteRows = false;
            sortGrid.AllowUserToResizeRows = false;
            sortGrid.RowHeadersVisible = false;
            sortGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            sortGrid.MultiSelect = false;
            sortGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            sortGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            // With EditOnEnter a drop-down cell goes into editing as soon as it becomes current,
            // and SortGrid_CurrentCellDirtyStateChanged then commits each choice at once.
            sortGrid.EditMode = DataGridViewEditMode.EditOnEnter;
            sortGrid.CurrentCellDirtyStateChanged += new EventHandler(SortGrid_CurrentCellDirtyStateChanged);
            sortGrid.CellValueChanged += new DataGridViewCellEventHandler(SortGrid_CellValueChanged);
            sortGrid.SelectionChanged += new EventHandler(SortGrid_SelectionChanged);

            SetUpButton(addButton, "Add", new EventHandler(AddButton_Click));
            SetUpButton(removeButton, "Remove", new EventHandler(RemoveButton_Click));
            SetUpButton(upButton, "Move up", new EventHandler(UpButton_Click));
            SetUpButton(downButton, "Move down", new EventHandler(DownButton_Click));
            buttonPanel.FlowDirection = FlowDirection.TopDown;
            buttonPanel.Dock = DockStyle.Right;
            buttonPanel.AutoSize = true;
            buttonPanel.Controls.AddRange(new Control[] { addButton, removeButton, upButton, downButton });

            TableLayoutPanel advancedLayout = new TableLayoutPanel();
            advancedLayout.ColumnCount = 2;
            advancedLayout.RowCount = 3;
            advancedLayout.Dock = DockStyle.Fill;
            advancedLayout.AutoSize = true;
            AddAdvancedOption(advancedLayout, 0, "Internal cache size:", internalCacheEditor);
            AddAdvancedOption(advancedLayout, 1, "External cache size:", externalCacheEditor);
            compressedCheckBox.Text = "Compress the data written to disk";
            compressedCheckBox.AutoSize = true;
            compressedCheckBox.CheckedChanged += new EventHandler(AdvancedOption_Changed);
            advancedLayout.Controls.Add(compressedCheckBox, 0, 2);
            advancedLayout.SetColumnSpan(compressedCheckBox, 2);
            advancedGroupBox.Text = "Advanced options";
            advancedGroupBox.Dock = DockStyle.Bottom;
            advancedGroupBox.AutoSize = true;
            advancedGroupBox.Controls.Add(advancedLayout);

            // The Fill grid is added first so the right-docked buttons and the bottom-docked
            // group, which come later in the collection, are laid out before it, and the grid
            // takes the space that is left.
            Controls.Add(sortGrid);
            Controls.Add(buttonPanel);
            Controls.Add(advancedGroupBox);
            // No row exists yet, so only Add comes out enabled.
            EnableButtons();
        }

        /// <summary>
        /// Raised when the user changes a key, their order or an advanced option.
        /// </summary>
        public event EventHandler ContentChanged;

        /// <summary>
        /// The names of the columns a key can sort by.
        /// </summary>
        public string[] ColumnValues
        {
            get { return columnValues; }
            set
            {
                columnValues = value ?? new string[0];
                RefreshNameItems();
            }
        }

        /// <summary>
        /// The sort keys, in order of precedence; rows without a column are left out.
        /// </summary>
        public List<SortColumn> DataSource
        {
            get
            {
                // Commits any edit still open in a cell, so a value the user is typing is part of
                // the result.
                sortGrid.EndEdit();
                List<SortColumn> sortColumns = new List<SortColumn>();
                foreach (DataGridViewRow row in sortGrid.Rows)
                {
                    string name = row.Cells[nameColumn.Index].Value as string;
                    if (string.IsNullOrEmpty(name))
                    {
                        continue;
                    }
                    SortColumn sortColumn = new SortColumn();
                    sortColumn.Name = name;
                    // A row with no order reads as ascending. For example a row ("Amount",
                    // "descending", "", "") gives Name Amount, Order descending, Type null and
                    // TrimSpecified false.
                    sortColumn.Order = (row.Cells[orderColumn.Index].Value as string) ?? ASCENDING;
                    string type = row.Cells[typeColumn.Index].Value as string;
                    sortColumn.Type = string.IsNullOrEmpty(type) ? null : type;
                    string trim = row.Cells[trimColumn.Index].Value as string;
                    sortColumn.TrimSpecified = !string.IsNullOrEmpty(trim);
                    if (sortColumn.TrimSpecified)
                    {
                        sortColumn.Trim = (TrimType)Enum.Parse(typeof(TrimType), trim);
                    }
                    sortColumns.Add(sortColumn);
                }
                return sortColumns;
            }
            set
            {
                // Raised around the refill so the rows being added do not count as user changes.
                setting = true;
                try
                {
                    sortGrid.Rows.Clear();
                    // A null list only clears the grid.
                    if (value != null)
                    {
                        foreach (SortColumn sortColumn in value)
                        {
                            // The trim goes in only when TrimSpecified is true; otherwise the row
                            // gets the empty "no trim" item.
                            AddRow(sortColumn.Name, sortColumn.Order, sortColumn.Type, sortColumn.TrimSpecified ? sortColumn.Trim.ToString() : "");
                        }
                    }
                }
                finally
                {
                    setting = false;
                }
                EnableButtons();
            }
        }

        /// <summary>
        /// Whether the advanced options (caches and compression of the sort) are shown.
        /// </summary>
        public bool AllowAdvancedOptions
        {
            get { return advancedGroupBox.Visible; }
            set { advancedGroupBox.Visible = value; }
        }

        /// <summary>
        /// The caches and compression of the sort that the advanced options edit; null while none
        /// is given and the user has changed none.
        /// </summary>
        public SortConfiguration SortConfiguration
        {
            get { return sortConfiguration; }
            set
            {
                sortConfiguration = value;
                setting = true;
                try
                {
                    // Negative sizes are shown as 0, because the editors' minimum is 0 and
                    // NumericUpDown throws for a value below it. A stored -1 therefore stays in
                    // the object until the user changes any option, at which point it is written
                    // back as 0.
                    internalCacheEditor.Value = value == null ? 0 : Math.Max(0, value.InternalCacheSize);
                    externalCacheEditor.Value = value == null ? 0 : Math.Max(0, value.ExternalCacheSize);
                    // With a null configuration the editors show 0, 0 and unchecked, and the field
                    // stays null until the user edits an option.
                    compressedCheckBox.Checked = value != null && value.UseCompressedStream;
                }
                finally
                {
                    setting = false;
                }
            }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                // Read-only locks the grid cells, disables the whole options group and switches
                // off every button.
                readOnly = value;
                sortGrid.ReadOnly = value;
                advancedGroupBox.Enabled = !value;
                EnableButtons();
            }
        }

        /// <summary>
        /// Shows or hides a column of the key grid: 0 column, 1 order, 2 type, 3 trim.
        /// </summary>
        public void SetColumnVisible(int column, bool visible)
        {
            // The index follows the order the columns were added in the constructor; an index
            // outside 0 to 3 throws from the Columns collection.
            sortGrid.Columns[column].Visible = visible;
        }

        private void SetUpButton(System.Windows.Forms.Button button, string text, EventHandler click)
        {
            button.Text = text;
            button.AutoSize = true;
            button.Click += click;
        }

        private void AddAdvancedOption(TableLayoutPanel layout, int row, string text, NumericUpDown editor)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            // The maximum matches int.MaxValue so that the (int) casts in AdvancedOption_Changed
            // never overflow; without this, NumericUpDown's default maximum would cap the sizes.
            // Both editors share the one change handler.
            editor.Maximum = int.MaxValue;
            editor.ValueChanged += new EventHandler(AdvancedOption_Changed);
            layout.Controls.Add(label, 0, row);
            layout.Controls.Add(editor, 1, row);
        }

        /// <summary>
        /// The column list offers ColumnValues and any column a key already names, so a key on a
        /// column that is gone still shows.
        /// </summary>
        private void RefreshNameItems()
        {
            // Null entries are dropped so the item list holds only real names.
            List<string> names = new List<string>(columnValues.Where(n => n != null));
            // Names that rows already hold are kept even when ColumnValues no longer has them, so
            // no cell's value falls outside the list of its combo column.
            foreach (DataGridViewRow row in sortGrid.Rows)
            {
                string name = row.Cells[nameColumn.Index].Value as string;
                if (!string.IsNullOrEmpty(name) && !names.Contains(name))
                {
                    names.Add(name);
                }
            }
            // The column's items are rebuilt from scratch, with ColumnValues first in their given
            // order and the names found only in rows after them.
            nameColumn.Items.Clear();
            nameColumn.Items.AddRange(names.ToArray());
        }

        private void AddRow(string name, string order, string type, string trim)
        {
            // An unknown name is added to the items so the cell can show it; a null name leaves
            // the cell empty, and the DataSource getter then skips that row.
            if (!string.IsNullOrEmpty(name) && !nameColumn.Items.Contains(name))
            {
                nameColumn.Items.Add(name);
            }
            // A trim that is not a TrimType name is dropped to "no trim", and a null trim becomes
            // "" below.
            if (!string.IsNullOrEmpty(trim) && !trimColumn.Items.Contains(trim))
            {
                trim = "";
            }
            // Matches the order case-insensitively. For example "DESCENDING" becomes "descending",
            // while null, "" or "asc" all become "ascending".
            order = DESCENDING.Equals(order, StringComparison.OrdinalIgnoreCase) ? DESCENDING : ASCENDING;
            sortGrid.Rows.Add(name, order, type, trim ?? "");
        }

        private void OnContentChanged()
        {
            if (!setting && ContentChanged != null)
            {
                ContentChanged(this, EventArgs.Empty);
            }
        }

        private void EnableButtons()
        {
            // When there is no current row the index is -1, which turns off Remove, Move up and
            // Move down.
            int row = sortGrid.CurrentRow == null ? -1 : sortGrid.CurrentRow.Index;
            addButton.Enabled = !readOnly;
            removeButton.Enabled = !readOnly && row >= 0;
            upButton.Enabled = !readOnly && row > 0;
            // For example, with 3 rows and the current index at 2, Move up is on and Move down is
            // off, because the row is already last.
            downButton.Enabled = !readOnly && row >= 0 && row < sortGrid.Rows.Count - 1;
        }

        /// <summary>
        /// Moves the current key by one place (-1 up, +1 down) and keeps it current.
        /// </summary>
        private void MoveCurrentRow(int offset)
        {
            if (sortGrid.CurrentRow == null)
            {
                return;
            }
            int index = sortGrid.CurrentRow.Index;
            int target = index + offset;
            if (target < 0 || target >= sortGrid.Rows.Count)
            {
                return;
            }
            // Ends any open edit before the row is detached, so the pending value moves with the
            // row.
            sortGrid.EndEdit();
            DataGridViewRow row = sortGrid.Rows[index];
            sortGrid.Rows.RemoveAt(index);
            // The same row object is put back, so all of its cell values keep their contents. For
            // example, index 1 with offset -1 ends at 0.
            sortGrid.Rows.Insert(target, row);
            // Making the moved row's first cell current keeps the selection on the key that moved,
            // so the up and down buttons can be pressed again.
            sortGrid.CurrentCell = sortGrid.Rows[target].Cells[nameColumn.Index];
            OnContentChanged();
            EnableButtons();
        }

        /// <summary>
        /// A new key takes the first column that no key sorts by yet, ascending.
        /// </summary>
        private void AddButton_Click(object sender, EventArgs e)
        {
            sortGrid.EndEdit();
            // Collects the names already used, including null for empty rows.
            HashSet<string> used = new HashSet<string>(sortGrid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[nameColumn.Index].Value as string));
            // Takes the first ColumnValues entry that no row uses yet. For example, with {A, B, C}
            // and rows A and C it picks B. When every column is taken it gets null, and the new
            // row starts empty.
            string name = columnValues.FirstOrDefault(n => n != null && !used.Contains(n));
            AddRow(name, ASCENDING, null, "");
            // The new row is last, and making it current lets the user change its column straight
            // away.
            sortGrid.CurrentCell = sortGrid.Rows[sortGrid.Rows.Count - 1].Cells[nameColumn.Index];
            OnContentChanged();
            EnableButtons();
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            if (sortGrid.CurrentRow == null)
            {
                return;
            }
            // Ends any open edit before the row goes, so no edit is left pending on a row that no
            // longer exists.
            sortGrid.EndEdit();
            sortGrid.Rows.RemoveAt(sortGrid.CurrentRow.Index);
            OnContentChanged();
            EnableButtons();
        }

        private void UpButton_Click(object sender, EventArgs e)
        {
            MoveCurrentRow(-1);
        }

        private void DownButton_Click(object sender, EventArgs e)
        {
            MoveCurrentRow(1);
        }

        /// <summary>
        /// A choice in a drop-down cell is stored at once, so it counts as a change straight away.
        /// </summary>
        private void SortGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Only combo cells are committed early; a text cell such as the type still commits
            // when the user leaves it.
            if (sortGrid.IsCurrentCellDirty && sortGrid.CurrentCell is DataGridViewComboBoxCell)
            {
                sortGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void SortGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Only cell rows count; a negative index refers to the header.
            if (e.RowIndex >= 0)
            {
                OnContentChanged();
            }
        }

        private void SortGrid_SelectionChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }

        /// <summary>
        /// The first change the user makes to an advanced option gives the control a sort
        /// configuration of its own when it had none.
        /// </summary>
        private void AdvancedOption_Changed(object sender, EventArgs e)
        {
            if (setting)
            {
                return;
            }
            // Creates a configuration of the control's own only when none was given; otherwise the
            // edits go into the given object.
            if (sortConfiguration == null)
            {
                sortConfiguration = new SortConfiguration();
            }
            // All three values are copied on every change, so the object always matches what the
            // editors show.
            sortConfiguration.InternalCacheSize = (int)internalCacheEditor.Value;
            sortConfiguration.ExternalCacheSize = (int)externalCacheEditor.Value;
            sortConfiguration.UseCompressedStream = compressedCheckBox.Checked;
            OnContentChanged();
        }
    }
}
