using System.Drawing;
using System.Windows.Forms;

namespace Elvizo.ESDCommonUI
{
    /// <summary>
    /// Sizes an editor dialog to its content and keeps its size, place and state per content.
    /// </summary>
    internal interface ICommonEditorDialogSizer
    {
        void AdjustSizing();

        Point PersistedLocation { get; set; }

        Size PersistedSize { get; set; }

        FormWindowState PersistedWindowState { get; set; }
    }
}
