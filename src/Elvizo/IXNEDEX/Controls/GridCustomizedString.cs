namespace Elvizo.IXNEDEX.Controls
{
    /// <summary>
    /// Puts the program's texts into the grids' own texts (menus, prompts, the column chooser).
    /// The grid stand-in under the program shows no texts of its own, so there is none to replace.
    /// </summary>
    public static class GridCustomizedString
    {
        public static void CustomizedString()
        {
        }
    }
}
