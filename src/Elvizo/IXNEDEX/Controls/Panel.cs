namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// The program's panel.
    /// </summary>
    public class Panel : System.Windows.Forms.Panel
    {
    }
}
