namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's numeric editor.
    /// </summary>
    public class NumericEditor : Infragistics.Win.UltraWinEditors.UltraNumericEditor
    {
    }
}
