using Elvizo.IXNEDEX.Managers.Painters;

namespace Elvizo.ESDCommonUI
{
    /// <summary>
    /// An entry of a context menu: a key, a label and an image, and either the action it runs or
    /// the entries of its submenu.
    /// </summary>
    public class ActionItem
    {
        public string Key { get; set; }

        public string Label { get; set; }

        public IPainter Painter { get; set; }

        public ActionHandler ActionDelegate { get; set; }

        public ActionItem[] ActionItems { get; set; }
    }
}
