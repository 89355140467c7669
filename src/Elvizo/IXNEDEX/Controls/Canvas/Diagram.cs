/*
 * Wraps a supplied DiagramView in a user control that docks the view to fill it and styles both
 * from the current theme. The constructor stores the view first, then InitializeComponent sizes
 * and adds it as the only child, then ApplyTheme copies theme colours, font, selection colours,
 * shadow settings and paper colour onto this control, the view and its document. DiagramDocument
 * and ID are read straight from the view, so this control keeps no document or ID of its own.
 * DiagramDesigner only hides inherited appearance and behaviour properties from the forms
 * designer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Northwoods.Go;

namespace Elvizo.IXNEDEX.Controls.Canvas
{
    [ToolboxBitmapAttribute(typeof(GoView))]
    [Designer(typeof(DiagramDesigner))]
    public class Diagram : UserControl, IThemeable
    {
        #region MEMBERS

        private Container components = null;

        private DiagramView diagramView;

        // Default indicator for highlighting 
        private const int c_defaultCuePenWidth = 2;

		#endregion

        #region PROPERTIES

        /// <summary>
        /// The as-cast yields null when the view's document is not a DiagramDocument, so callers
        /// such as CanvasControl.Clear check for null before using it.
        /// </summary>
        public DiagramDocument DiagramDocument
        {
            get { return diagramView.Document as DiagramDocument; }
        }

        public DiagramView DiagramView
        {
            get { return diagramView; }
        }

        public string ID
        {
            get
            {
                return diagramView.ID;
            }
        }

        #endregion

        #region CONSTRUCTORS

		// Requires a DiagramView from which to base on
        public Diagram(DiagramView view)
        {
            // Lets verify the view
            if (view == null)
            {
                throw new ArgumentNullException("diagramView");
            }
            // The view must be stored before InitializeComponent and ApplyTheme run, because both
            // dereference it.
            diagramView = view;

            // Ok, Lets initialize
            InitializeComponent();
            ApplyTheme();
        } 
        #endregion

		#region Protected stuff
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #region Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            ((System.Windows.Forms.Control)(diagramView)).AllowDrop = true;
            ((System.Windows.Forms.Control)(diagramView)).BackColor = System.Drawing.Color.White;
            ((System.Windows.Forms.Control)(diagramView)).Dock = System.Windows.Forms.DockStyle.Fill;
            ((System.Windows.Forms.Control)(diagramView)).Location = new System.Drawing.Point(0, 0);
            ((System.Windows.Forms.Control)(diagramView)).Name = "diagramView";
            diagramView.ShowHorizontalScrollBar = Northwoods.Go.GoViewScrollBarVisibility.IfNeeded;
            diagramView.ShowVerticalScrollBar = Northwoods.Go.GoViewScrollBarVisibility.IfNeeded;
            ((System.Windows.Forms.Control)(diagramView)).Size = new System.Drawing.Size(408, 352);
            ((System.Windows.Forms.Control)(diagramView)).TabIndex = 0;
            // 
            // Diagram (runtime instantiation code)
            // 
            this.Controls.Add(((System.Windows.Forms.Control)(diagramView)));
            this.Name = "Diagram";
            this.Size = new System.Drawing.Size(408, 352);
            this.ResumeLayout(false);
        }
        #endregion
		#endregion

        #region IThemeable Members

        // Assigns the correct colors to the control and the objects it contains
        public void ApplyTheme()
        {
            // Every theme value is cast or converted directly, so the theme must return a Color, a
            // Font or a convertible number for each key read here.
            Theme theme = Theme.GetTheme();

            this.BackColor = (Color)theme.ControlProperty("Diagram", "BackColor");
            this.ForeColor = (Color)theme.ControlProperty("Diagram", "ForeColor");
            this.Font = (Font)theme.ControlProperty("ClientArea", "Font");

            // Uses the constant 2, so selection handle outlines are drawn two pixels wide whatever
            // the theme says.
            diagramView.BoundingHandlePenWidth = c_defaultCuePenWidth;
            diagramView.BackColor = (Color)theme.ControlProperty("Diagram", "BackColor");
            diagramView.ForeColor = (Color)theme.ControlProperty("Diagram", "ForeColor");
            diagramView.BottomLeftCorner.BackColor = (Color)theme.ControlProperty("Diagram", "BackColor");
            diagramView.BottomRightCorner.BackColor = (Color)theme.ControlProperty("Diagram", "BackColor");
            diagramView.TopLeftCorner.BackColor = (Color)theme.ControlProperty("Diagram", "BackColor");
            diagramView.TopRightCorner.BackColor = (Color)theme.ControlProperty("Diagram", "BackColor");
            diagramView.BottomLeftCorner.ForeColor = (Color)theme.ControlProperty("Diagram", "ForeColor");
            diagramView.BottomRightCorner.ForeColor = (Color)theme.ControlProperty("Diagram", "ForeColor");
            diagramView.TopLeftCorner.ForeColor = (Color)theme.ControlProperty("Diagram", "ForeColor");
            diagramView.TopRightCorner.ForeColor = (Color)theme.ControlProperty("Diagram", "ForeColor");
            diagramView.PrimarySelectionColor = (Color)theme.ControlProperty("Diagram", "SelectionColor");
            diagramView.SecondarySelectionColor = (Color)theme.ControlProperty("Diagram", "SelectionColor2");
            diagramView.PrimarySelectionColor = System.Drawing.Color.SkyBlue;
            // Shadow colour and offset change only when ShadowStyle is not "None"; otherwise the
            // view keeps whatever shadow values it already had.
            if (theme.ControlProperty("Diagram", "ShadowStyle").ToString() != "None")
            {
                diagramView.ShadowColor = (Color)theme.ControlProperty("Diagram", "ShadowColor");
                // Convert.ToSingle accepts any convertible value, so a theme offset stored as the
                // string "3" or the integer 3 both become 3f.
                float offsetX = Convert.ToSingle(theme.ControlProperty("Diagram", "ShadowOffsetX"));
                float offsetY = Convert.ToSingle(theme.ControlProperty("Diagram", "ShadowOffsetY"));
                diagramView.ShadowOffset = new SizeF(offsetX, offsetY);
            }
            // Setting the document's paper colour to the same BackColor keeps the area behind
            // drawn objects the same colour as the view.
            diagramView.Document.PaperColor = (Color)theme.ControlProperty("Diagram", "BackColor");
        } 

        #endregion
    }

    // Hides properties of the diagram from the designer
    public class DiagramDesigner : ControlDesigner
    {
        /// <summary>
        /// Each removed name disappears from the designer's property grid for Diagram, so these ten
        /// properties cannot be set at design time.
        /// </summary>
        protected override void PostFilterProperties( System.Collections.IDictionary properties )
        {
            properties.Remove( "AllowDrop" );
            properties.Remove( "AutoScroll" );
            properties.Remove( "AutoScrollMargin" );
            properties.Remove( "AutoScrollMinSize" );
            properties.Remove( "BackColor" );
            properties.Remove( "BackgroundImage" );
            properties.Remove( "CausesValidation" );
            properties.Remove( "Cursor" );
            properties.Remove( "Font" );
            properties.Remove( "ForeColor" );
        }
    }
}
