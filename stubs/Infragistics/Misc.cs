// Stand-in for the Infragistics library: button on a Button, and the flow layout manager that lines up a container's controls in a row.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Layout;

namespace Infragistics.Win.Misc
{
    /// <summary>A button whose appearance gives its image (and alignment), colours and border colour.</summary>
    public class UltraButton : Button
    {
        private Appearance appearance;

        public UltraButton() { Appearance = new Appearance(); }

        /// <summary>
        /// These three properties are only stored, and nothing in this stub reads them. In
        /// Infragistics they change how the button is drawn: flat look, hot-tracking highlight and
        /// operating-system themes.
        /// </summary>
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseHotTracking { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }

        public Appearance Appearance
        {
            get { return appearance; }
            set
            {
                if (appearance != null) appearance.Changed -= OnAppearanceChanged;
                appearance = value ?? new Appearance();
                appearance.Changed += OnAppearanceChanged;
                OnAppearanceChanged(this, EventArgs.Empty);
            }
        }

        private void OnAppearanceChanged(object sender, EventArgs e)
        {
            appearance.ApplyTo(this);
            Image = appearance.Picture;
            ImageAlign = appearance.ImageAlign;
            if (!appearance.BorderColor.IsEmpty) FlatAppearance.BorderColor = appearance.BorderColor;
        }
    }

    /// <summary>Space kept free around the laid-out controls.</summary>
    public class Margins
    {
        internal Action Changed;
        private int left, right, top, bottom;

        public int Left { get { return left; } set { left = value; Changed?.Invoke(); } }
        public int Right { get { return right; } set { right = value; Changed?.Invoke(); } }
        public int Top { get { return top; } set { top = value; Changed?.Invoke(); } }
        public int Bottom { get { return bottom; } set { bottom = value; Changed?.Invoke(); } }
    }

    /// <summary>Lines up the container's controls in child order, left to right, HorizontalGap apart, inside the margins, aligned
    /// left, centred or right and centred vertically; with WrapItems they go on to the next line when the width is used up.</summary>
    public class UltraFlowLayoutManager : Component, ISupportInitialize
    {
        private Control container;
        private DefaultableFlowLayoutAlignment alignment;
        private int gap = 5, vgap = 5;
        private bool wrap = true;

        public UltraFlowLayoutManager() { Margins = new Margins { Changed = Layout }; }
        public UltraFlowLayoutManager(IContainer components) : this() { components?.Add(this); }

        public Margins Margins { get; private set; }
        public DefaultableFlowLayoutAlignment HorizontalAlignment { get { return alignment; } set { alignment = value; Layout(); } }
        public int HorizontalGap { get { return gap; } set { gap = value; Layout(); } }
        public int VerticalGap { get { return vgap; } set { vgap = value; Layout(); } }
        public bool WrapItems { get { return wrap; } set { wrap = value; Layout(); } }

        public Control ContainerControl
        {
            get { return container; }
            set
            {
                if (container != null) container.Layout -= OnLayout;
                container = value;
                if (container != null) container.Layout += OnLayout;
                Layout();
            }
        }

        /// <summary>The size that shows all controls on one line.</summary>
        public Size PreferredSize
        {
            get
            {
                Control[] items = Items;
                int width = items.Sum(c => c.Width) + Math.Max(0, items.Length - 1) * gap + Margins.Left + Margins.Right;
                int height = (items.Length == 0 ? 0 : items.Max(c => c.Height)) + Margins.Top + Margins.Bottom;
                return new Size(width, height);
            }
        }

        public void BeginInit() { }
        public void EndInit() { Layout(); }

        private Control[] Items
        {
            get { return container == null ? new Control[0] : container.Controls.Cast<Control>().Where(c => c.Visible || !container.Visible).ToArray(); }
        }

        private void OnLayout(object sender, LayoutEventArgs e) { Layout(); }

        private void Layout()
        {
            if (container == null) return;
            Control[] items = Items;
            int room = container.ClientSize.Width - Margins.Left - Margins.Right;
            int top = Margins.Top, start = 0;
            while (start < items.Length)
            {
                int end = start, width = items[start].Width;
                while (end + 1 < items.Length && (!wrap || width + gap + items[end + 1].Width <= room)) width += gap + items[++end].Width;
                int height = items.Skip(start).Take(end - start + 1).Max(c => c.Height);
                int lineHeight = wrap ? height : Math.Max(height, container.ClientSize.Height - Margins.Top - Margins.Bottom);
                bool right = alignment == DefaultableFlowLayoutAlignment.Right || alignment == DefaultableFlowLayoutAlignment.Far;
                int x = Margins.Left + (right ? room - width : alignment == DefaultableFlowLayoutAlignment.Center ? (room - width) / 2 : 0);
                for (int i = start; i <= end; i++)
                {
                    items[i].Location = new Point(x, top + (lineHeight - items[i].Height) / 2);
                    x += items[i].Width + gap;
                }
                top += lineHeight + vgap;
                start = end + 1;
            }
        }
    }
}
