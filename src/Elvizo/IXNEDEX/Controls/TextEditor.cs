namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's text editor.
    /// </summary>
    public class TextEditor : Infragistics.Win.UltraWinEditors.UltraTextEditor
    {
    }
}
