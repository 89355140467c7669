using Infragistics.Win.UltraWinStatusBar;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's status bar.
    /// </summary>
    public class StatusBar : UltraStatusBar
    {
    }
}
