using Infragistics.Win.UltraWinTabbedMdi;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// Shows the main window's child windows as tabs.
    /// </summary>
    public class TabbedMdiManager : UltraTabbedMdiManager
    {
    }
}
