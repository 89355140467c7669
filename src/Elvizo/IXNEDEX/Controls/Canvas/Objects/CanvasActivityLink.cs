using Northwoods.Go;
using System.Drawing;

namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
	/// <summary>
	/// Description of CanvasActivityLink.
	/// </summary>
	public class CanvasActivityLink : CanvasLink
	{
		#region Public Properties

		/// <summary>
		/// Property to set/get tooltip information for the link
		/// </summary>
		/// <value>The tool tip.</value>
		public string ToolTip
		{
			get { return toolTip; }
			set { toolTip = value; }
		}

		/// <summary>
  /// Gets or sets if we should show the Triangle on the middle of the link
  /// </summary>
  /// <value><c>true</c> if show triangle; otherwise, <c>false</c>.</value>
		public bool ShowTriangle
		{
			get {
				// Shape type is the only state; the triangle means ShowTriangle is true.
				return middleShape is GoTriangle;
			}
			set {
				if (value) {
					SetShape(new GoTriangle());
				}
				else {
					SetShape(new GoRectangle());
				}
			}
		}
		#endregion
		/// <summary>
  /// The Tooltip for this link
  /// </summary>
		private string toolTip = string.Empty;

		/// <summary>
  /// CanvasActivityLink constructor.
  /// </summary>
		/// <param name="fromPort">From node</param>
		/// <param name="toPort">To node.</param>
		internal CanvasActivityLink(ICanvasPort fromPort, ICanvasPort toPort)
			: base(fromPort, toPort)
		{
		}

		/// <summary>
  /// Method that allows us to set the visual appearance of the link.
  /// </summary>
		protected override void SetLinkAppearance()
		{
			SetShape(new GoRectangle());
			MidLabelCentered = true;
			Relinkable = true;
			Style = GoStrokeStyle.RoundedLine;
			Orthogonal = true;
			// Activity links cannot be copied, so a copy-paste does not duplicate them.
			this.Copyable = false;
		}
		/// <summary>
		/// Sets the shape.
		/// </summary>
		/// <param name="shape">Shape.</param>
		void SetShape(GoShape shape)
		{
			middleShape = shape;
			middleShape.Visible = true;
			// The shape becomes the middle label, so it sits at the link's midpoint; it cannot be
			// selected, deleted or resized alone.
			MidLabel = shape;
			middleShape.Size = new SizeF(8f,8f);
			middleShape.Selectable = false;
			middleShape.Deletable = false;
			middleShape.Brush = Brushes.White;
			middleShape.Resizable = false;
		}

		/// <summary>
  /// Gets the tool tip.
  /// </summary>
  /// <returns>The tool tip.</returns>
  /// <param name="view">View.</param>
		public override string GetToolTip(GoView view)
		{
			string tip = base.GetToolTip(view);

			// A non-empty custom tooltip takes the place of the default one from the base class.
			if (toolTip != null && toolTip != string.Empty) {
				tip = toolTip;
			}

			return tip;
		}
	}
}
