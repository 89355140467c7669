// Stand-in for the Infragistics library: the grid's header check boxes, which tick or clear all cells of a check box column.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public enum HeaderCheckBoxVisibility { Default, Never, Always, WhenUsingCheckEditor }

    public partial class UltraGrid
    {
        private const int HeaderBoxSize = 13;
        private const int HeaderBoxMargin = 4;
        private bool togglingHeader;

        private void HookHeaderCheckBoxes()
        {
            View.CellPainting += OnHeaderCheckBoxPainting;
            View.CellValueChanged += (s, e) => InvalidateHeaderCheckBoxes();
            View.RowsAdded += (s, e) => InvalidateHeaderCheckBoxes();
            View.RowsRemoved += (s, e) => InvalidateHeaderCheckBoxes();
            View.DataBindingComplete += (s, e) => InvalidateHeaderCheckBoxes();
        }

        /// <summary>The band's column shown in this view column, when its header has a check box.</summary>
        private UltraGridColumn HeaderCheckBoxColumn(int viewColumn)
        {
            HeaderCheckBoxVisibility visibility = DisplayLayout.Override.HeaderCheckBoxVisibility;
            if (viewColumn < 0 || (visibility != HeaderCheckBoxVisibility.Always && visibility != HeaderCheckBoxVisibility.WhenUsingCheckEditor)) return null;
            if (!(View.Columns[viewColumn] is DataGridViewCheckBoxColumn) || DisplayLayout.Bands.Count == 0) return null;
            return Band.Columns.List.FirstOrDefault(c => c.View == View.Columns[viewColumn]);
        }

        /// <summary>Whether the user may change the cell: its row, the cell and the column allow editing.</summary>
        private bool HeaderCanEdit(UltraGridCell cell)
        {
            return cell.Row.Activation == Activation.AllowEdit && cell.Activation == Activation.AllowEdit && cell.Column.CellActivation == Activation.AllowEdit
                && cell.Column.View != null && !cell.Column.View.ReadOnly && !View.ReadOnly;
        }

        /// <summary>Ticked when every cell the user may change is ticked, clear when none is, mixed otherwise.</summary>
        private CheckState HeaderState(UltraGridColumn column)
        {
            int ticked = 0, all = 0;
            foreach (UltraGridRow row in Rows)
            {
                UltraGridCell cell = row.Cells[column];
                if (!HeaderCanEdit(cell)) continue;
                all++;
                object value = cell.Value;
                if (value is bool && (bool)value) ticked++;
            }
            return all > 0 && ticked == all ? CheckState.Checked : ticked == 0 ? CheckState.Unchecked : CheckState.Indeterminate;
        }

        private void InvalidateHeaderCheckBoxes()
        {
            if (!View.ColumnHeadersVisible) return;
            for (int i = 0; i < View.Columns.Count; i++) if (HeaderCheckBoxColumn(i) != null) View.InvalidateCell(i, -1);
        }

        private Rectangle HeaderBox(Rectangle header)
        {
            return new Rectangle(header.Left + HeaderBoxMargin, header.Top + (header.Height - HeaderBoxSize) / 2, HeaderBoxSize, HeaderBoxSize);
        }

        /// <summary>Draws the check box in the header, its caption after it.</summary>
        private void OnHeaderCheckBoxPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex != -1 || e.Handled) return;
            UltraGridColumn column = HeaderCheckBoxColumn(e.ColumnIndex);
            if (column == null) return;
            e.Paint(e.CellBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
            Rectangle box = HeaderBox(e.CellBounds);
            CheckState state = HeaderState(column);
            if (state == CheckState.Indeterminate) ControlPaint.DrawMixedCheckBox(e.Graphics, box, ButtonState.Checked);
            else ControlPaint.DrawCheckBox(e.Graphics, box, state == CheckState.Checked ? ButtonState.Checked : ButtonState.Normal);
            Rectangle text = new Rectangle(box.Right + HeaderBoxMargin, e.CellBounds.Top, Math.Max(0, e.CellBounds.Right - box.Right - HeaderBoxMargin), e.CellBounds.Height);
            TextRenderer.DrawText(e.Graphics, Convert.ToString(e.FormattedValue), e.CellStyle.Font, text, e.CellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            e.Handled = true;
        }

        /// <summary>A click on a header's check box ticks all cells of the column the user may change (clears them when all are ticked);
        /// it asks BeforeEnterEditMode first, and each cell goes through BeforeCellUpdate (which can refuse it) and AfterCellUpdate.</summary>
        private bool ToggleHeaderCheckBox(DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || e.RowIndex != -1) return false;
            UltraGridColumn column = HeaderCheckBoxColumn(e.ColumnIndex);
            if (column == null || e.X > HeaderBoxSize + 2 * HeaderBoxMargin) return false;
            View.EndEdit();
            CancelEventArgs enter = new CancelEventArgs();
            BeforeEnterEditMode?.Invoke(this, enter);
            if (enter.Cancel) return true;
            bool value = HeaderState(column) != CheckState.Checked;
            foreach (UltraGridRow row in Rows)
            {
                UltraGridCell cell = row.Cells[column];
                if (!HeaderCanEdit(cell) || Equals(cell.Value, value)) continue;
                BeforeCellUpdateEventArgs update = new BeforeCellUpdateEventArgs(cell, value);
                BeforeCellUpdate?.Invoke(this, update);
                if (update.Cancel) continue;
                togglingHeader = true;
                try { cell.Value = value; }
                finally { togglingHeader = false; }
                AfterCellUpdate?.Invoke(this, new CellEventArgs(cell));
            }
            View.Invalidate();
            return true;
        }
    }
}
