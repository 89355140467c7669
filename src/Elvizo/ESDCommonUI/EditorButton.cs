namespace Elvizo.ESDCommonUI
{
    /// <summary>
    /// A button of an editor dialog by its place in the button row, counted from 1; OK and
    /// Cancel are the first two.
    /// </summary>
    public enum EditorButton
    {
        None = 0,
        Button1 = 1,
        Button2 = 2,
        Button3 = 3,
        OK = Button1,
        Cancel = Button2
    }
}
