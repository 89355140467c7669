namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's button.
    /// </summary>
    public class Button : Infragistics.Win.Misc.UltraButton
    {
    }
}
