namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's tab control.
    /// </summary>
    public class TabControl : Infragistics.Win.UltraWinTabControl.UltraTabControl
    {
        /// <summary>
        /// Whether the user may close tabs; the tab strip shows no close button, so its tabs stay
        /// as the code sets them.
        /// </summary>
        public bool AllowTabClosing { get; set; }
    }
}
