namespace Elvizo.ESDCommonUI
{
    /// <summary>
    /// Runs the action of an <see cref="ActionItem"/>.
    /// </summary>
    public delegate void ActionHandler();
}
