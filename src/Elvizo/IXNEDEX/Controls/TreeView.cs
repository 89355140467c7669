namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's tree.
    /// </summary>
    public class TreeView : Infragistics.Win.UltraWinTree.UltraTree
    {
    }
}
