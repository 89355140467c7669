/*
 * Builds one context menu entry from a key, a label, an image name handed to DefaultPainter, and
 * the handler run when the entry is chosen.
 */
using Elvizo.ESDCommonUI;
using Elvizo.IXNEDEX.Managers.Painters;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Editing.ContextMenu.ItemProviders
{
    /// <summary>Makes the context menu entries of the item providers.</summary>
    internal static class ContextItems
    {
        internal static ActionItem Item(string key, string label, string image, ActionHandler action)
        {
            return new ActionItem { Key = key, Label = label, Painter = new DefaultPainter(image), ActionDelegate = action };
        }
    }
}
