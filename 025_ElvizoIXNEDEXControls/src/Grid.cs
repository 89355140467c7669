namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's grid.
    /// </summary>
    public class Grid : Infragistics.Win.UltraWinGrid.UltraGrid
    {
    }
}
