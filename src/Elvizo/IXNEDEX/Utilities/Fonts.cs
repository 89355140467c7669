using System.Drawing;

namespace Elvizo.IXNEDEX.Utilities
{
    /// <summary>
    /// Fonts that the controls share.
    /// </summary>
    public static class Fonts
    {
        private static Font unicodeFont;

        /// <summary>A font with glyphs for a wide range of Unicode characters, for showing separators.</summary>
        public static Font UnicodeFont
        {
            get { return unicodeFont ?? (unicodeFont = new Font(FontFamily.GenericSansSerif, 9f)); }
        }
    }
}
