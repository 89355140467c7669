using Infragistics.Win;

namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// Gives the close buttons of the tabs their tooltip.
    /// </summary>
    public class CreationFilter : IUIElementCreationFilter
    {
        public CreationFilter(string closeTooltip)
        {
            CloseTooltip = closeTooltip;
        }

        public string CloseTooltip { get; private set; }
    }
}
