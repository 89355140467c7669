// Stand-in for the Infragistics library: shared appearance objects, enums and the resource customizer.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum HAlign { Default, Left, Center, Right }
    public enum VAlign { Default, Top, Middle, Bottom }
    public enum AlphaBlendMode { None }
    public enum UIElementBorderStyle { Default, InsetSoft }

    /// <summary>Marks an object that adjusts the elements a control creates; the stand-in controls draw plain elements.</summary>
    public interface IUIElementCreationFilter { }

    /// <summary>Look of an element: its image, image alignment and font; owners listen to changes.</summary>
    public class Appearance
    {
        private Image image;
        private HAlign imageHAlign;
        private VAlign imageVAlign;

        public Appearance() { FontData = new FontData(this); }

        internal event EventHandler Changed;

        public Image Image { get { return image; } set { image = value; OnChanged(); } }
        public HAlign ImageHAlign { get { return imageHAlign; } set { imageHAlign = value; OnChanged(); } }
        public VAlign ImageVAlign { get { return imageVAlign; } set { imageVAlign = value; OnChanged(); } }
        public FontData FontData { get; private set; }

        internal void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }

        internal ContentAlignment ImageAlign
        {
            get
            {
                int col = imageHAlign == HAlign.Center ? 1 : imageHAlign == HAlign.Right ? 2 : 0;
                int row = imageVAlign == VAlign.Top ? 0 : imageVAlign == VAlign.Bottom ? 2 : 1;
                return (ContentAlignment)(1 << (row * 4 + col));
            }
        }
    }

    /// <summary>Font settings of an appearance.</summary>
    public class FontData
    {
        private readonly Appearance owner;
        private string bold = "Default";

        internal FontData(Appearance owner) { this.owner = owner; }

        public string BoldAsString { get { return bold; } set { bold = value; owner.OnChanged(); } }

        internal bool Bold { get { return string.Equals(bold, "True", StringComparison.OrdinalIgnoreCase); } }
    }
}

namespace Infragistics.Shared
{
    /// <summary>Replaces built-in texts of a control library (tooltips, captions) by name.</summary>
    public class ResourceCustomizer
    {
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public void SetCustomizedString(string name, string value) { strings[name] = value; }

        internal string Get(string name, string fallback)
        {
            string s;
            return strings.TryGetValue(name, out s) && s != null ? s : fallback;
        }
    }
}
