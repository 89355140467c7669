using Infragistics.Win.UltraWinGrid;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's grid.
    /// </summary>
    public class Grid : UltraGrid
    {
        /// <summary>
        /// Gives the header of each check box column a check box that ticks or clears all the
        /// column's cells the user may change.
        /// </summary>
        public void AddColumnHeaderCheckBoxes()
        {
            DisplayLayout.Override.HeaderCheckBoxVisibility = HeaderCheckBoxVisibility.WhenUsingCheckEditor;
        }
    }
}
