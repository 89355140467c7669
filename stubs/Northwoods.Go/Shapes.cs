// Stand-in for the Northwoods GoDiagram library: shapes (rectangle, ellipse, diamond, triangle), text, images and balloons, painted with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Northwoods.Go
{
    /// <summary>
    /// This stub's editor-style enum has only TextBox, unlike GoDiagram, which also defines
    /// NumericUpDown and ComboBox, so a text's EditorStyle can take no other value here.
    /// </summary>
    public enum GoTextEditorStyle { TextBox }

    /// <summary>A filled and outlined figure filling its bounds.</summary>
    public abstract class GoShape : GoObject
    {
        private Brush brush;
        private Pen pen = Pens.Black;

        public Brush Brush
        {
            get { return brush; }
            set { brush = value; Repaint(); }
        }

        public Pen Pen
        {
            get { return pen; }
            set { pen = value; Repaint(); }
        }

        internal abstract void AddFigure(GraphicsPath path, RectangleF r);

        public override void Paint(Graphics g, GoView view)
        {
            var r = Bounds;
            using (var path = new GraphicsPath())
            {
                if (DrawsShadow && view != null)
                {
                    AddFigure(path, new RectangleF(r.X + view.ShadowOffset.Width, r.Y + view.ShadowOffset.Height, r.Width, r.Height));
                    using (var sb = new SolidBrush(view.ShadowColor)) g.FillPath(sb, path);
                    path.Reset();
                }
                AddFigure(path, r);
                if (brush != null) g.FillPath(brush, path);
                if (pen != null) g.DrawPath(pen, path);
            }
        }
    }

    public class GoRectangle : GoShape
    {
        internal override void AddFigure(GraphicsPath path, RectangleF r)
        {
            path.AddRectangle(r);
        }
    }

    public class GoEllipse : GoShape
    {
        internal override void AddFigure(GraphicsPath path, RectangleF r)
        {
            path.AddEllipse(r);
        }

        internal override bool ContainsPoint(PointF p)
        {
            var b = Bounds;
            if (b.Width <= 0 || b.Height <= 0) return false;
            float dx = (p.X - b.X - b.Width / 2) / (b.Width / 2 + 1), dy = (p.Y - b.Y - b.Height / 2) / (b.Height / 2 + 1);
            return dx * dx + dy * dy <= 1;
        }
    }

    public class GoDiamond : GoShape
    {
        internal override void AddFigure(GraphicsPath path, RectangleF r)
        {
            path.AddPolygon(new[]
            {
                new PointF(r.X + r.Width / 2, r.Y), new PointF(r.Right, r.Y + r.Height / 2),
                new PointF(r.X + r.Width / 2, r.Bottom), new PointF(r.X, r.Y + r.Height / 2)
            });
        }
    }

    /// <summary>A triangle through the document points A, B and C; moving or resizing maps the points.</summary>
    public class GoTriangle : GoShape
    {
        private PointF a = new PointF(0, 0), b = new PointF(0, 10), c = new PointF(10, 5);

        public GoTriangle()
        {
            SetBoundsInternal(PointsBounds());
        }

        public PointF A { get { return a; } set { a = value; SetBoundsInternal(PointsBounds()); Repaint(); } }
        public PointF B { get { return b; } set { b = value; SetBoundsInternal(PointsBounds()); Repaint(); } }
        public PointF C { get { return c; } set { c = value; SetBoundsInternal(PointsBounds()); Repaint(); } }

        private RectangleF PointsBounds()
        {
            float l = Math.Min(a.X, Math.Min(b.X, c.X)), t = Math.Min(a.Y, Math.Min(b.Y, c.Y));
            float r = Math.Max(a.X, Math.Max(b.X, c.X)), btm = Math.Max(a.Y, Math.Max(b.Y, c.Y));
            return new RectangleF(l, t, r - l, btm - t);
        }

        public override RectangleF Bounds
        {
            get { return base.Bounds; }
            set
            {
                var old = base.Bounds;
                if (old == value) return;
                a = Map(a, old, value);
                b = Map(b, old, value);
                c = Map(c, old, value);
                SetBoundsInternal(value);
            }
        }

        private static PointF Map(PointF p, RectangleF from, RectangleF to)
        {
            float fx = from.Width > 0 ? (p.X - from.X) / from.Width : 0.5f, fy = from.Height > 0 ? (p.Y - from.Y) / from.Height : 0.5f;
            return new PointF(to.X + fx * to.Width, to.Y + fy * to.Height);
        }

        internal override void AddFigure(GraphicsPath path, RectangleF r)
        {
            var cur = Bounds;
            path.AddPolygon(new[] { Map(a, cur, r), Map(b, cur, r), Map(c, cur, r) });
        }
    }

    /// <summary>A string of text; with AutoResizes its size follows the text while its Alignment spot stays put.</summary>
    public class GoText : GoObject
    {
        internal const int ChangedText = 1501;

        private static readonly Graphics Measurer = Graphics.FromImage(new Bitmap(1, 1));

        private string text = string.Empty;
        private float fontSize = 10;
        private bool bold, wrapping, autoResizes = true, clipping;
        private float wrappingWidth = 150;
        private int alignment = TopLeft;
        private StringTrimming trimming = StringTrimming.None;
        private Font font;

        public GoText()
        {
            Resizable = false;
            Measure();
        }

        public virtual string Text
        {
            get { return text; }
            set
            {
                var v = value ?? string.Empty;
                if (v == text) return;
                var old = text;
                text = v;
                Changed(ChangedText, 0, old, NullRect, 0, v, NullRect);
                Measure();
            }
        }

        public int Alignment { get { return alignment; } set { alignment = value; Repaint(); } }
        public bool Wrapping { get { return wrapping; } set { wrapping = value; Measure(); } }
        public float WrappingWidth { get { return wrappingWidth; } set { wrappingWidth = value; Measure(); } }
        public bool AutoResizes { get { return autoResizes; } set { autoResizes = value; Measure(); } }
        public bool Clipping { get { return clipping; } set { clipping = value; Repaint(); } }
        public GoTextEditorStyle EditorStyle { get; set; }
        public StringTrimming StringTrimming { get { return trimming; } set { trimming = value; Repaint(); } }
        public Color TextColor { get; set; } = Color.Black;

        public float FontSize
        {
            get { return fontSize; }
            set { fontSize = value; font = null; Measure(); }
        }

        public bool Bold
        {
            get { return bold; }
            set { bold = value; font = null; Measure(); }
        }

        internal Font Font
        {
            get { return font ?? (font = new Font(FontFamily.GenericSansSerif, fontSize, bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Point)); }
        }

        private StringFormat MakeFormat()
        {
            var f = new StringFormat();
            int col = (alignment == TopLeft || alignment == MiddleLeft || alignment == BottomLeft) ? 0
                : (alignment == TopRight || alignment == MiddleRight || alignment == BottomRight) ? 2 : 1;
            f.Alignment = col == 0 ? StringAlignment.Near : col == 2 ? StringAlignment.Far : StringAlignment.Center;
            f.Trimming = trimming;
            if (!wrapping) f.FormatFlags |= StringFormatFlags.NoWrap;
            if (!clipping) f.FormatFlags |= StringFormatFlags.NoClip;
            return f;
        }

        private void Measure()
        {
            if (!autoResizes) { Repaint(); return; }
            SizeF s;
            lock (Measurer)
            {
                using (var f = MakeFormat())
                    s = Measurer.MeasureString(text.Length == 0 ? " " : text, Font, wrapping ? (int)Math.Max(10, wrappingWidth) : 100000, f);
            }
            var size = new SizeF((float)Math.Ceiling(s.Width) + 2, (float)Math.Ceiling(s.Height));
            if (text.Length == 0) size.Width = 8;
            var b = Bounds;
            var anchor = SpotPoint(b, alignment);
            var off = SpotPoint(new RectangleF(PointF.Empty, size), alignment);
            Bounds = new RectangleF(anchor.X - off.X, anchor.Y - off.Y, size.Width, size.Height);
        }

        /// <summary>Applies an in-place edit: the text becomes ComputeEdit(oldtext, newtext).</summary>
        public virtual bool DoEdit(GoView view, string oldtext, string newtext)
        {
            Text = ComputeEdit(oldtext, newtext);
            return true;
        }

        public virtual string ComputeEdit(string oldtext, string newtext)
        {
            return newtext;
        }

        public override void Paint(Graphics g, GoView view)
        {
            if (text.Length == 0) return;
            using (var f = MakeFormat())
            using (var b = new SolidBrush(TextColor))
                g.DrawString(text, Font, b, Bounds, f);
        }
    }

    /// <summary>A bitmap drawn into its bounds; with AutoResizes it takes the image's size.</summary>
    public class GoImage : GoObject
    {
        private Image image;

        public GoImage()
        {
            AutoResizes = true;
        }

        public bool AutoResizes { get; set; }

        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                if (value != null && AutoResizes) Size = value.Size;
                Repaint();
            }
        }

        public override void Paint(Graphics g, GoView view)
        {
            var r = Bounds;
            if (DrawsShadow && view != null)
            {
                using (var sb = new SolidBrush(view.ShadowColor))
                    g.FillRectangle(sb, r.X + view.ShadowOffset.Width, r.Y + view.ShadowOffset.Height, r.Width, r.Height);
            }
            if (image != null)
            {
                g.DrawImage(image, r);
            }
            else
            {
                g.FillRectangle(Brushes.WhiteSmoke, r);
                g.DrawRectangle(Pens.Gray, r.X, r.Y, r.Width, r.Height);
            }
        }
    }

    /// <summary>A note with a text label and a pointer to its Anchor object.</summary>
    public class GoBalloon : GoGroup
    {
        private const float Margin = 5;
        private readonly GoText label;
        private GoObject anchor;
        private float baseWidth = 30;

        public GoBalloon()
        {
            label = new GoText { Selectable = false, Wrapping = true, WrappingWidth = 160, Editable = true };
            Add(label);
            Resizable = false;
            Editable = true;
        }

        public GoText Label
        {
            get { return label; }
        }

        public string Text
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        public GoObject Anchor
        {
            get { return anchor; }
            set { anchor = value; Repaint(); }
        }

        public float BaseWidth
        {
            get { return baseWidth; }
            set { baseWidth = value; Repaint(); }
        }

        internal override RectangleF? ComputeBounds()
        {
            var b = label.Bounds;
            b.Inflate(Margin, Margin);
            return b;
        }

        internal override bool PicksBackground(PointF p)
        {
            return Bounds.Contains(p);
        }

        public override void Paint(Graphics g, GoView view)
        {
            var r = Bounds;
            var pts = new List<PointF> { new PointF(r.X, r.Y), new PointF(r.Right, r.Y), new PointF(r.Right, r.Bottom), new PointF(r.X, r.Bottom) };
            if (anchor != null && anchor.Document != null && !r.Contains(anchor.Center))
            {
                var t = anchor.Center;
                float cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
                float half = Math.Min(baseWidth, Math.Min(r.Width, r.Height)) / 2;
                if (Math.Abs(t.Y - cy) * r.Width >= Math.Abs(t.X - cx) * r.Height)
                {
                    if (t.Y > cy) pts.InsertRange(3, new[] { new PointF(cx + half, r.Bottom), t, new PointF(cx - half, r.Bottom) });
                    else pts.InsertRange(1, new[] { new PointF(cx - half, r.Y), t, new PointF(cx + half, r.Y) });
                }
                else
                {
                    if (t.X > cx) pts.InsertRange(2, new[] { new PointF(r.Right, cy - half), t, new PointF(r.Right, cy + half) });
                    else pts.AddRange(new[] { new PointF(r.X, cy + half), t, new PointF(r.X, cy - half) });
                }
            }
            var poly = pts.ToArray();
            g.FillPolygon(Brushes.LightYellow, poly);
            g.DrawPolygon(Pens.Gray, poly);
            PaintChildren(g, view);
        }
    }
}
