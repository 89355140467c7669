namespace Elvizo.ESDCommonUI
{
    /// <summary>
    /// The button that closed an editor dialog. The plug-in SDK's results are mapped onto these
    /// by name, so its spellings stand here too.
    /// </summary>
    public enum EditorResult
    {
        None,
        OK,
        Cancel,
        Close,
        Apply,
        Help,
        Retry,
        Yes,
        YesToAll,
        YesAll = YesToAll,
        No,
        NoToAll,
        NoAll = NoToAll,
        Saved
    }
}
