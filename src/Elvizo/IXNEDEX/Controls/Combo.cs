namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's drop-down of a list's rows: Value is the chosen row's value, SelectedRow the
    /// chosen row, NullText the prompt while none is chosen.
    /// </summary>
    public class Combo : Infragistics.Win.UltraWinGrid.UltraCombo
    {
    }
}
