namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's explorer bar.
    /// </summary>
    public class ExplorerBar : Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar
    {
    }
}
