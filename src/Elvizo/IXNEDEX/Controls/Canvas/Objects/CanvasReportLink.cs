/*
 * Draws a link between two canvas ports as a black dash-dot, orthogonal, rounded-corner line that
 * can be reattached but not copied, with a small white diamond at its midpoint.
 */
using Northwoods.Go;
using Elvizo.IXNEDEX.Controls.Canvas.Objects;
using System.Drawing;
using System.Drawing.Design;

namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
    public class CanvasReportLink : CanvasLink
    {
        #region Internal methods

        internal CanvasReportLink(ICanvasPort fromPort, ICanvasPort toPort) : base(fromPort, toPort) { }

        #endregion

        #region Protected methods

        protected override void SetLinkAppearance()
        {
            // The diamond marker is set up before the remaining line styling.
            SetShape(new GoDiamond());

            this.MidLabelCentered = true;
            this.Relinkable = true;

            this.Pen = new Pen(Color.Black);
            this.Pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
            this.Style = GoStrokeStyle.RoundedRect;
            this.Orthogonal = true;
            this.Copyable = false;
        }

        private void SetShape(GoShape shape)
        {
            middleShape = shape;
            middleShape.Visible = true;
            // Assigning the shape as MidLabel places it on the link; MidLabelCentered centers it
            // there.
            this.MidLabel = shape;
            middleShape.Size = new SizeF(8, 8);
            // Selecting, deleting and resizing are switched off, so the 8x8 diamond cannot be
            // handled apart from its link.
            middleShape.Selectable = false;
            middleShape.Deletable = false;
            middleShape.Brush = Brushes.White;
            middleShape.Resizable = false;
        }

        #endregion
    }
}
