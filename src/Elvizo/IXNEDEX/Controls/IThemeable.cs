namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// A control that takes its colours and fonts from the current theme.
    /// </summary>
    public interface IThemeable
    {
        void ApplyTheme();
    }
}
