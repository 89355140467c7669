using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Elvizo.IXNEDEX.Common.Applications.Dataflow.Preview;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>Raised when the user selects a column of a preview.</summary>
    public delegate void ColumnSelectedEventHandler(object sender, RecordPreviewEventArg e);

    /// <summary>The column of a preview that the user selected.</summary>
    public class RecordPreviewEventArg : EventArgs
    {
        public RecordPreviewEventArg(PreviewColumn column)
        {
            this.Column = column;
        }

        public PreviewColumn Column { get; private set; }
    }

    /// <summary>
    /// Shows the columns and records of a preview in a grid, one row per record. A click on a
    /// column selects it and raises <see cref="ColumnSelected"/>, unless the preview is read-only.
    /// </summary>
    public abstract class PreviewControl : System.Windows.Forms.UserControl
    {
        private readonly DataGridView grid;
        private PreviewData previewData;
        private PreviewColumn selectedColumn;
        private bool readOnly;

        protected PreviewControl()
        {
            this.grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                RowHeadersVisible = false,
                MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullColumnSelect,
                BackgroundColor = System.Drawing.SystemColors.Window
            };
            this.grid.CellMouseClick += this.OnGridCellMouseClick;
            // The grid selects its first column when it is shown; the selection is the user's.
            this.grid.VisibleChanged += (sender, e) => this.ShowSelection();
            this.Controls.Add(this.grid);
        }

        public event ColumnSelectedEventHandler ColumnSelected;

        /// <summary>Whether the user is kept from selecting columns.</summary>
        public bool ReadOnly
        {
            get { return this.readOnly; }
            set
            {
                this.readOnly = value;
                if (value)
                {
                    this.selectedColumn = null;
                    this.grid.ClearSelection();
                }
            }
        }

        /// <summary>The columns and records shown; null shows an empty grid.</summary>
        public PreviewData PreviewData
        {
            get { return this.previewData; }
            set
            {
                this.previewData = value;
                this.Fill();
            }
        }

        /// <summary>Selects the column of the grid that shows the preview column (or one of its name).</summary>
        public void SelectColumn(PreviewColumn column)
        {
            DataGridViewColumn shown = this.grid.Columns.Cast<DataGridViewColumn>()
                .FirstOrDefault(c => c.Tag == column) ?? this.grid.Columns.Cast<DataGridViewColumn>()
                .FirstOrDefault(c => column != null && ((PreviewColumn)c.Tag).Name == column.Name);
            this.selectedColumn = shown == null ? null : (PreviewColumn)shown.Tag;
            this.ShowSelection();
        }

        /// <summary>The columns shown when the preview names none.</summary>
        protected abstract IEnumerable<PreviewColumn> DefaultColumns(PreviewData data);

        /// <summary>The text of a column (at its place among the columns shown) in a record.</summary>
        protected abstract string GetValue(PreviewColumn column, int index, int columnCount, PreviewRecord record);

        private void ShowSelection()
        {
            this.grid.CurrentCell = null;
            this.grid.ClearSelection();
            DataGridViewColumn shown = this.grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == this.selectedColumn);
            if (this.selectedColumn != null && shown != null)
            {
                shown.Selected = true;
            }
        }

        private void Fill()
        {
            this.selectedColumn = null;
            this.grid.Rows.Clear();
            this.grid.Columns.Clear();
            if (this.previewData == null)
            {
                return;
            }
            List<PreviewColumn> columns = this.previewData.PreviewColumns.Count > 0
                ? this.previewData.PreviewColumns.ToList()
                : this.DefaultColumns(this.previewData).ToList();
            foreach (PreviewColumn column in columns)
            {
                this.grid.Columns.Add(new DataGridViewTextBoxColumn
                {
                    HeaderText = column.Name,
                    Name = column.Name,
                    Tag = column,
                    SortMode = DataGridViewColumnSortMode.NotSortable
                });
            }
            if (columns.Count == 0)
            {
                return;
            }
            foreach (PreviewRecord record in this.previewData.PreviewRecords)
            {
                this.grid.Rows.Add(columns.Select((c, i) => (object)this.GetValue(c, i, columns.Count, record)).ToArray());
            }
            this.ShowSelection();
        }

        private void OnGridCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0)
            {
                return;
            }
            if (this.readOnly)
            {
                this.grid.ClearSelection();
                return;
            }
            this.selectedColumn = (PreviewColumn)this.grid.Columns[e.ColumnIndex].Tag;
            this.ShowSelection();
            if (this.ColumnSelected != null)
            {
                this.ColumnSelected(this, new RecordPreviewEventArg(this.selectedColumn));
            }
        }
    }

    /// <summary>A preview of delimited records: a grid column per field, by its number in the record.</summary>
    public class DelimitedRecordPreview : PreviewControl
    {
        protected override IEnumerable<PreviewColumn> DefaultColumns(PreviewData data)
        {
            int count = data.PreviewRecords.Count == 0 ? 0 : data.PreviewRecords.Max(r => r.Values.Length);
            for (int i = 1; i <= count; i++)
            {
                yield return new PreviewDelimitedColumn("Column " + i, i);
            }
        }

        protected override string GetValue(PreviewColumn column, int index, int columnCount, PreviewRecord record)
        {
            PreviewDelimitedColumn delimited = column as PreviewDelimitedColumn;
            int place = delimited != null ? delimited.ColumnNumber - 1 : index;
            return place >= 0 && place < record.Values.Length ? record.Values[place] : string.Empty;
        }
    }

    /// <summary>
    /// A preview of fixed-width or line-sequential records: a grid column per field, cut from the
    /// record at the field's start and length; without fields, the whole record in one column.
    /// </summary>
    public class FixedRecordPreview : PreviewControl
    {
        private readonly int recordLength;

        /// <param name="recordLength">The length at which the whole record is cut; 0 shows it whole.</param>
        public FixedRecordPreview(int recordLength)
        {
            this.recordLength = recordLength;
        }

        protected override IEnumerable<PreviewColumn> DefaultColumns(PreviewData data)
        {
            yield return new PreviewFixColumn("Record", 1, this.recordLength);
        }

        protected override string GetValue(PreviewColumn column, int index, int columnCount, PreviewRecord record)
        {
            // With fields, the server gives a value per field; without, the whole record as one value.
            bool wholeRecord = this.PreviewData.PreviewColumns.Count == 0;
            if (!wholeRecord && record.Values.Length == columnCount)
            {
                return record.Values[index];
            }
            string text = string.Concat(record.Values);
            PreviewFixColumn fix = column as PreviewFixColumn;
            if (fix == null || fix.Length <= 0)
            {
                return text;
            }
            int start = Math.Max(fix.StartPosition - 1, 0);
            return start >= text.Length ? string.Empty : text.Substring(start, Math.Min(fix.Length, text.Length - start));
        }
    }
}
