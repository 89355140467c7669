// Stand-in for the Infragistics library: shared appearance objects, value lists, enums and the resource customizer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum HAlign { Default, Left, Center, Right }
    public enum VAlign { Default, Top, Middle, Bottom }
    public enum AlphaBlendMode { None }
    public enum UIElementBorderStyle { Default, None, Solid, Dotted, InsetSoft, Etched }
    public enum ButtonDisplayStyle { Always, OnMouseEnter, OnMouseEnterOrFocus, Never }
    public enum HeaderStyle { Default, Standard, WindowsXPCommand, WindowsVista }
    public enum GradientStyle { Default, None, Vertical, Horizontal }
    public enum GradientAlignment { Default, Element }
    public enum TextTrimming { Default, None, EllipsisCharacter }

    public enum ToolTipImage { Default, None, Info, Warning, Error, Custom }
    public enum ToolTipDisplayStyle { Default, Standard, BalloonTip, Office2007 }

    /// <summary>A part of a control on the screen: its rectangle, its parent part and the part under a point.</summary>
    public class UIElement
    {
        public UIElement(UIElement parent, Rectangle rect)
        {
            Parent = parent;
            Rect = rect;
        }

        public UIElement Parent { get; private set; }
        public Rectangle Rect { get; private set; }

        public virtual UIElement ElementFromPoint(Point point) { return Rect.Contains(point) ? this : null; }
    }

    public class UIElementEventArgs : EventArgs
    {
        public UIElementEventArgs(UIElement element) { Element = element; }

        public UIElement Element { get; private set; }
    }

    public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);

    /// <summary>Marks an object that adjusts the elements a control creates; the stand-in controls draw plain elements.</summary>
    public interface IUIElementCreationFilter { }

    /// <summary>Look of an element: image (an Image or an index into the owner's image list), colours, alignment and font; owners listen to changes.</summary>
    public abstract class AppearanceBase
    {
        private object image;
        private HAlign imageHAlign, textHAlign;
        private VAlign imageVAlign, textVAlign;
        private Color backColor, foreColor, foreColorDisabled, borderColor;

        protected AppearanceBase() { FontData = new FontData(this); }

        internal event EventHandler Changed;

        public object Image { get { return image; } set { image = value; OnChanged(); } }
        public HAlign ImageHAlign { get { return imageHAlign; } set { imageHAlign = value; OnChanged(); } }
        public VAlign ImageVAlign { get { return imageVAlign; } set { imageVAlign = value; OnChanged(); } }
        public HAlign TextHAlign { get { return textHAlign; } set { textHAlign = value; OnChanged(); } }
        public VAlign TextVAlign { get { return textVAlign; } set { textVAlign = value; OnChanged(); } }
        public Color BackColor { get { return backColor; } set { backColor = value; OnChanged(); } }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; OnChanged(); } }
        public Color ForeColorDisabled { get { return foreColorDisabled; } set { foreColorDisabled = value; OnChanged(); } }
        public Color BorderColor { get { return borderColor; } set { borderColor = value; OnChanged(); } }
        public Color BackColor2 { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public GradientAlignment BackGradientAlignment { get; set; }
        public TextTrimming TextTrimming { get; set; }
        public string ForceApplyResources { get; set; }
        public FontData FontData { get; private set; }

        internal void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }

        /// <summary>The image when it is one (not an index).</summary>
        internal Image Picture { get { return image as Image; } }

        /// <summary>The image, an index resolved against the given list.</summary>
        internal Image GetImage(ImageList list)
        {
            if (image is int && list != null && (int)image >= 0 && (int)image < list.Images.Count) return list.Images[(int)image];
            return image as Image;
        }

        internal ContentAlignment ImageAlign { get { return Align(imageHAlign, imageVAlign); } }
        internal ContentAlignment TextAlign { get { return Align(textHAlign, textVAlign); } }

        private static ContentAlignment Align(HAlign h, VAlign v)
        {
            int col = h == HAlign.Center ? 1 : h == HAlign.Right ? 2 : 0;
            int row = v == VAlign.Top ? 0 : v == VAlign.Bottom ? 2 : 1;
            return (ContentAlignment)(1 << (row * 4 + col));
        }

        /// <summary>Colours and font of this appearance laid over a control's own.</summary>
        internal void ApplyTo(Control control)
        {
            if (!backColor.IsEmpty) control.BackColor = backColor;
            if (!foreColor.IsEmpty) control.ForeColor = foreColor;
            if (FontData.Bold != DefaultableBoolean.Default)
                control.Font = new Font(control.Font, FontData.IsBold ? FontStyle.Bold : FontStyle.Regular);
        }
    }

    /// <summary>An appearance made by the caller and given to an element.</summary>
    public class Appearance : AppearanceBase
    {
    }

    /// <summary>Font settings of an appearance.</summary>
    public class FontData
    {
        private readonly AppearanceBase owner;
        private DefaultableBoolean bold;

        internal FontData(AppearanceBase owner) { this.owner = owner; }

        public DefaultableBoolean Bold { get { return bold; } set { bold = value; owner.OnChanged(); } }

        public string BoldAsString
        {
            get { return bold.ToString(); }
            set { DefaultableBoolean b; Bold = Enum.TryParse(value, true, out b) ? b : DefaultableBoolean.Default; }
        }

        internal bool IsBold { get { return bold == DefaultableBoolean.True; } }
    }

    /// <summary>One entry of a value list: the value stored and the text shown.</summary>
    public class ValueListItem
    {
        public ValueListItem() { }
        public ValueListItem(object dataValue) : this(dataValue, null) { }
        public ValueListItem(object dataValue, string displayText) { DataValue = dataValue; DisplayText = displayText; }

        public object DataValue { get; set; }
        public string DisplayText { get { return displayText ?? Convert.ToString(DataValue); } set { displayText = value; } }
        public object Tag { get; set; }
        private string displayText;

        public override string ToString() { return DisplayText; }
    }

    public class ValueListItemsCollection : IEnumerable<ValueListItem>
    {
        internal readonly BindingList<ValueListItem> List = new BindingList<ValueListItem>();

        public int Count { get { return List.Count; } }
        public ValueListItem this[int index] { get { return List[index]; } }

        public ValueListItem Add(object dataValue) { return Add(new ValueListItem(dataValue)); }
        public ValueListItem Add(object dataValue, string displayText) { return Add(new ValueListItem(dataValue, displayText)); }
        public ValueListItem Add(ValueListItem item) { List.Add(item); return item; }
        public void Clear() { List.Clear(); }

        public IEnumerator<ValueListItem> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>Values to choose from, with their texts (the choices of a drop-down cell or combo).</summary>
    public class ValueList
    {
        public ValueList() { ValueListItems = new ValueListItemsCollection(); }

        public ValueListItemsCollection ValueListItems { get; private set; }
        public string Key { get; set; }

        /// <summary>The text shown for a value: the item's text, else the value itself.</summary>
        internal string TextOf(object value)
        {
            foreach (ValueListItem item in ValueListItems)
                if (Equals(item.DataValue, value) || Convert.ToString(item.DataValue) == Convert.ToString(value)) return item.DisplayText;
            return Convert.ToString(value);
        }
    }
}

namespace Infragistics.Win.Layout
{
    public enum DefaultableFlowLayoutAlignment { Default, Near, Center, Far, Left, Right }
}

namespace Infragistics.Shared
{
    /// <summary>Something a control lets the user select (a grid row).</summary>
    public interface ISelectableItem { }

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
