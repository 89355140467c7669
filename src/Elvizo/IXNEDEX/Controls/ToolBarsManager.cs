using Infragistics.Win.UltraWinToolbars;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's menus and toolbars.
    /// </summary>
    public class ToolBarsManager : UltraToolbarsManager
    {
    }
}
