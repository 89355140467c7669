/*
 * Lines up label columns across several table layouts. Every TableLayoutPanel nested inside the
 * given controls is collected. For each chosen column index, the widest matching control in that
 * column across all the panels is found, and one control per panel is given that width as its
 * minimum. By default column 0 is used, with both Label types.
 */
namespace Elvizo.ESDCommonUI
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Elvizo.IXNEDEX.Controls;

    using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
    using Label = System.Windows.Forms.Label;

    public class HorizontalAlignAdjustmentImpl : IHorizontalAlignAdjustment
    {
        /// <summary>
        /// Overwritten by each call to the public overload and read by the private helpers, so they
        /// must be set before the helpers run.
        /// </summary>
        private List<Type> _controlTypes;
        private List<int> _columnIndexes;

        public void UpdateControlsWidth(IEnumerable<Control> controls)
        {
            this.UpdateControlsWidth(controls, null, null);
        }

        public void UpdateControlsWidth(IEnumerable<Control> controls, List<int> columnIndexes, List<Type> controlTypes)
        {
            // Count() enumerates the sequence once just to check that it is not empty.
            if (controls == null || controls.Count() < 1)
            {
                return;
            }

            List<TableLayoutPanel> tableLayouts = new List<TableLayoutPanel>();
            foreach (Control serviceProviderControl in controls)
            {
                // Only descendants are collected, so a control passed in that is itself a
                // TableLayoutPanel is not included.
                tableLayouts.AddRange(
                    GetAllControls(serviceProviderControl, typeof (TableLayoutPanel)).Cast<TableLayoutPanel>());
            }

            this._columnIndexes = columnIndexes ?? new List<int>() {0};
            // Type matching is exact, so subclasses of these label types are not resized.
            this._controlTypes = controlTypes ?? new List<Type>() {typeof (Label), typeof (Elvizo.IXNEDEX.Controls.Label)};

            foreach (int columnIndex in this._columnIndexes)
            {
                this.UpdateControlsWidth(tableLayouts, columnIndex);
            }
        }

        private void UpdateControlsWidth(List<TableLayoutPanel> tables, int colIndex)
        {
            // A width of 0 means no panel has a matching control in this column, so nothing is
            // changed.
            int widestWidth = this.GetWidestWidth(tables, colIndex);

            if (widestWidth <= 0)
            {
                return;
            }

            foreach (TableLayoutPanel layout in tables)
            {
                // Only the first qualifying control from the top of each panel is resized; the
                // loop stops after it.
                bool isLabelResized = false;
                for (int rowIndex = 0;
                     !isLabelResized && rowIndex < layout.RowCount;
                     rowIndex++)
                {
                    var control = layout.GetControlFromPosition(colIndex, rowIndex);

                    // A control that also occupies the next column, such as one spanning columns,
                    // is skipped.
                    if (control != null &&
                        this._controlTypes.Contains(control.GetType()) &&
                        !control.Equals(layout.GetControlFromPosition(colIndex + 1, rowIndex)))
                    {
                        // With widths 80 and 120 in two panels, both resized labels get a minimum
                        // width of 120; a height of 0 leaves height unconstrained.
                        control.MinimumSize = new Size(widestWidth, 0);
                        isLabelResized = true;
                    }
                }
            }
        }

        /// <summary>
        /// A 0 is appended so that Max returns 0 for an empty list instead of throwing.
        /// </summary>
        private int GetWidestWidth(IEnumerable<Control> controls, int colIndex)
        {
            return
                Enumerable.Max(
                    Enumerable.Concat(
                        controls.Select(
                            control => GetWidestWidth(control as TableLayoutPanel, colIndex))
                        , new[] { 0 }));
        }

        /// <summary>
        /// A control that is not a TableLayoutPanel arrives as null, and the loop condition then
        /// makes it return 0.
        /// </summary>
        private int GetWidestWidth(TableLayoutPanel tableLayoutPanel, int colIndex)
        {
            int widestWidth = 0;
            for (int rowIndex = 0;
                         tableLayoutPanel != null && rowIndex < tableLayoutPanel.RowCount;
                         rowIndex++)
            {
                var control = tableLayoutPanel.GetControlFromPosition(colIndex, rowIndex);

                if (control != null &&
                    this._controlTypes.Contains(control.GetType()) &&
                    !control.Equals(tableLayoutPanel.GetControlFromPosition(colIndex + 1, rowIndex)))
                {
                    if (control.Size.Width > widestWidth)
                    {
                        {
                            widestWidth = control.Size.Width;
                        }
                    }
                }
            }
            return widestWidth;
        }

        /// <summary>
        /// Recurses into children first, then adds the direct children, keeping only controls of
        /// exactly the given type, so panels nested inside other panels are found too.
        /// </summary>
        private static IEnumerable<Control> GetAllControls(Control cntrl, Type type)
        {
            var controls = cntrl.Controls.Cast<Control>();
            return controls.SelectMany(c => GetAllControls(c, type))
                              .Concat(controls)
                              .Where(c => c.GetType() == type);
        }
    }
}
