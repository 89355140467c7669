namespace Elvizo.ESDCommonUI
{
    /// <summary>
    /// The actions offered for an object, as a context menu shows them.
    /// </summary>
    public interface IActionable
    {
        ActionItem DefaultAction { get; }

        ActionItem[] Actions { get; }
    }
}
