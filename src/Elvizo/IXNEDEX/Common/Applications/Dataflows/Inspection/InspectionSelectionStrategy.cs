/*
 * Extends the grid's extended selection strategy so that a mouse-up in one inspection grid moves
 * the highlighting into a second, linked grid. The constructor binds the strategy to its own
 * control's InspectionGrid. AutoHighlightGridControl must be set afterwards, or the linked step is
 * skipped.
 */
using Infragistics.Win;
using Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.UI;
using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection
{
    public class InspectionSelectionStrategy : Infragistics.Win.SelectionStrategyExtended
    {
        #region Private Variables

        private InspectionGridControl selectionGridControl;
        private InspectionGridControl autoHighlightGridControl;

        #endregion

        #region Properties

        public InspectionGridControl AutoHighlightGridControl
        {
            get
            {
                return autoHighlightGridControl;
            }
            set
            {
                autoHighlightGridControl = value;
            }
        }

        #endregion

        #region Constructor

        public InspectionSelectionStrategy(InspectionGridControl manager)
            : base(manager.InspectionGrid)
        {
            selectionGridControl = manager;
        }

        #endregion

        #region Public Function

        public override bool OnMouseUp(ISelectableItem selectableItem, ref MouseMessageInfo msginfo)
        {
            // The base handler runs first, so the selection is already updated when NumSelectedRow
            // is read.
            var retValue = base.OnMouseUp(selectableItem, ref msginfo);
            // Group-by rows are grouping headers rather than data rows, so clicks on them get only
            // the base behavior.
            if (!(selectableItem is UltraGridGroupByRow))
            {
                OnAfterSelectChange();
            }
            return retValue;
        }

        private void OnAfterSelectChange()
        {
            // This runs only when the source grid has selected rows and a linked grid is set. The
            // linked grid's selection and both grids' row appearance are reset before OnRowSelect
            // receives the linked band, and the linked grid's active row is cleared last.
            if (selectionGridControl != null && selectionGridControl.NumSelectedRow > 0 && autoHighlightGridControl != null)
            {
                autoHighlightGridControl.ClearSelection();
                selectionGridControl.ResetRowAppearance();
                autoHighlightGridControl.ResetRowAppearance();
                selectionGridControl.OnRowSelect(autoHighlightGridControl.GridBand);
                autoHighlightGridControl.ClearActiveRow();
            }
        }
        #endregion
    }
}
