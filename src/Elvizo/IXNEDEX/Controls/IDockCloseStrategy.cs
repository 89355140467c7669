namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// Decides whether a dock pane may close when its close button is clicked.
    /// </summary>
    public interface IDockCloseStrategy
    {
        bool CanClose();
    }
}
