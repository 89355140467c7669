/*
 * Sizes and places a CommonEditorDialog from its hosted control's minimum, preferred and maximum
 * sizes and the button bar's preferred width. It also remembers the user's window location, size
 * and state in an IPreferencesRepository under a key derived from the hosted control. AdjustSizing
 * reads those saved values, and the dialog writes them when it closes. AdjustSizing sets the
 * minimum, client and maximum sizes first, then lets a saved size override them, and only then
 * applies the grip, maximize box, location and window state. The dialog, panels and control are
 * captured once at construction, so the sizer does not follow a control swapped in later.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;

namespace Elvizo.ESDCommonUI
{
    internal class CommonEditorDialogSizer : ICommonEditorDialogSizer
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CommonEditorDialogSizer));

        /// <summary>
        /// When false, both maxima are Int32.MaxValue and the dialog can grow without limit.
        /// </summary>
        private readonly bool enforceMaximums;
        private readonly Control control;
        private readonly Panel controlPanel;
        private readonly Panel buttonPanel;
        private readonly Infragistics.Win.Misc.UltraFlowLayoutManager buttonFlowLayoutManager;
        private readonly CommonEditorDialog dialog;
        private readonly IPreferencesRepository preferences;
        /// <summary>
        /// Key under which location, size and window state are stored and read.
        /// </summary>
        private readonly string controlHash;

	    internal CommonEditorDialogSizer(CommonEditorDialog dialog, IPreferencesRepository preferences, bool enforceMaximums)
        {
            this.dialog = dialog;
            this.preferences = preferences;
            this.enforceMaximums = enforceMaximums;
            this.control = dialog.PrimaryControl;
            this.controlPanel = dialog.ControlPanel;
            this.buttonPanel = dialog.ButtonPanel;
            this.buttonFlowLayoutManager = dialog.ButtonFlowLayoutManager;

            this.controlHash = new HashGenerator(control).CreateHashString();
        }

	    /// <summary>
	    /// SetLocation treats Point.Empty from the store as nothing saved.
	    /// </summary>
	    public Point PersistedLocation
        {
            get { return preferences.GetLocation(controlHash); }
            set { preferences.Save(controlHash, value); }
        }

        public Size PersistedSize
        {
            get { return preferences.GetSize(controlHash); }
            set
            {
                preferences.Save(controlHash, value);
                log.Debug("Inner control's size = " + control.Size.Width + "," + control.Size.Height);
            }
        }

        public FormWindowState PersistedWindowState
        {
            get { return preferences.GetFormWindowState(controlHash); }
            set { preferences.Save(controlHash, value); }
        }

		public void AdjustSizing()
		{
            // Pins the button bar to its minimum height while letting it widen freely.
            this.buttonPanel.MaximumSize = new Size(Int32.MaxValue, this.buttonPanel.MinimumSize.Height);
            this.controlPanel.AutoScroll = true;

            // Sizing the control panel to the computed minimum and using that as AutoScrollMinSize
            // makes the panel scroll rather than clip when its client area is smaller.
            this.controlPanel.ClientSize = new System.Drawing.Size(MinWidth, MinPrimaryControlHeight);
            this.controlPanel.AutoScrollMinSize = new System.Drawing.Size(MinWidth, MinPrimaryControlHeight);

            this.dialog.MinimumSize = this.MinimumFormSize;
            this.dialog.ClientSize = this.FormClientSize;
            this.dialog.MaximumSize = new System.Drawing.Size(MaxWidth, MaxHeight);

            // A saved size replaces the computed one; the form's minimum and maximum sizes still
            // clamp it.
            if (this.PersistedSize != Size.Empty)
            {
                this.dialog.Size = this.PersistedSize;
            }

            this.control.Dock = System.Windows.Forms.DockStyle.Fill;

            this.SetGripStyle();
            this.SetMaximizeBoxVisibility();
            this.SetLocation();

            this.dialog.WindowState = this.PersistedWindowState;
        }

        /// <summary>
        /// Equal minimum and maximum mean a fixed size, so the grip is hidden here and the maximize
        /// box is removed in SetMaximizeBoxVisibility.
        /// </summary>
        private void SetGripStyle()
        {
            this.dialog.SizeGripStyle = this.dialog.MinimumSize == this.dialog.MaximumSize ? SizeGripStyle.Hide : SizeGripStyle.Show;
        }

        private void SetMaximizeBoxVisibility()
        {
            this.dialog.MaximizeBox = this.dialog.MinimumSize != this.dialog.MaximumSize;
        }

        /// <summary>
        /// A saved location is used only if a rectangle of the dialog's current size placed there
        /// overlaps the virtual screen spanning all monitors; otherwise the CenterParent start
        /// position stays.
        /// </summary>
        private void SetLocation()
        {
            Point location = this.PersistedLocation;
            if (location != Point.Empty)
            {
                // Make sure the dialog's location doesn't put it off-screen
                if (SystemInformation.VirtualScreen.IntersectsWith(new Rectangle(location, dialog.Size)))
                {
                    this.dialog.StartPosition = FormStartPosition.Manual;
                    this.dialog.Location = this.PersistedLocation;
                }
            }
        }

        /// <summary>
        /// Example with a 4-pixel border and a 23-pixel caption: MinWidth 400 and
        /// MinPrimaryControlHeight 300 with a 40-pixel bar give 408 by 371.
        /// </summary>
        private Size MinimumFormSize
		{
			get
			{
                int width   = this.MinWidth + SystemInformation.VerticalResizeBorderThickness * 2;
                int height  = this.MinPrimaryControlHeight + this.buttonPanel.Height + SystemInformation.VerticalResizeBorderThickness * 2 + SystemInformation.CaptionHeight;
                
                return new Size(width, height);
            }
        }

        /// <summary>
        /// Determines the initial height and width of the dialog
        /// </summary>
        /// <remarks>
        /// If the client provides mins, maxs, or hard-coded sizes, we can
        /// eliminate or artificially adjust the code in this method.  Until
        /// then, we're calculating on the fly.
        /// </remarks>
        private Size FormClientSize
		{
            // Example: MinWidth 1500 on a 1280-wide working area with a 4-pixel border gives 1276;
            // a size that fits is returned unchanged.
            get
            {
                // Set the dialog size but constrain it within the boundaries of the working
                // area (i.e. screen boundaries and any appbars that might reduce the usable
                // display region).
                Rectangle area = Screen.GetWorkingArea(this.dialog);
                int width = this.MinWidth;
                int height = this.MinHeight;

                if (width > area.Width)
                {
                    width = area.Width - SystemInformation.VerticalResizeBorderThickness;
                }

                if (height > area.Height)
                {
                    height = area.Height - SystemInformation.HorizontalResizeBorderThickness - SystemInformation.CaptionHeight;
                }

                return new Size(width, height);
            }
        }

        /// <summary>
        /// Uses the control's MinimumSize width if positive, otherwise the larger of its preferred
        /// and current widths, and never less than the button bar's preferred width. Example: 0,
        /// 250 and 300 with a 320-wide bar give 320.
        /// </summary>
        private int MinWidth
        {
            get
            {
                int minPrimaryWidth = this.control.MinimumSize.Width;

                if (minPrimaryWidth <= 0)
                {
                    // If no minwidth is specified, use the preferred width, if any
                    minPrimaryWidth = Math.Max(this.control.PreferredSize.Width, this.control.Size.Width);
                }

                if (minPrimaryWidth < this.buttonFlowLayoutManager.PreferredSize.Width)
                {
                    minPrimaryWidth = this.buttonFlowLayoutManager.PreferredSize.Width;
                }

                return minPrimaryWidth;
            }
        }

        /// <summary>
        /// A positive MaximumSize width on the control caps the form and is raised to MinWidth if
        /// smaller; zero or negative means unlimited.
        /// </summary>
        private int MaxWidth
        {
            get
            {
                if (this.enforceMaximums)
                {
                    int maxPrimaryWidth = this.control.MaximumSize.Width;

                    // if nothing is specified (zero), use the full screen
                    if (maxPrimaryWidth <= 0)
                    {
                        maxPrimaryWidth = Int32.MaxValue;
                    }
                    else if (maxPrimaryWidth < this.MinWidth)
                    {
                        maxPrimaryWidth = this.MinWidth;
                    }

                    return maxPrimaryWidth;
                }

                return Int32.MaxValue;
            }
        }

        /// <summary>
        /// Same fallback as MinWidth but without the button bar, which MinHeight adds separately.
        /// </summary>
        private int MinPrimaryControlHeight
        {
            get
            {
                int minPrimaryHeight = this.control.MinimumSize.Height;

                if (minPrimaryHeight <= 0)
                {
                    // If no minheight is specified, use the preferred height, if any
                    minPrimaryHeight = Math.Max(this.control.PreferredSize.Height, this.control.Size.Height);
                }

                return minPrimaryHeight;
            }
        }

        private int MinHeight
        {
            get
            {
                return this.MinPrimaryControlHeight + this.buttonPanel.MinimumSize.Height;
            }
        }

        /// <summary>
        /// Adds the bar's maximum height, the caption and both borders to the control's maximum
        /// height, and never returns less than MinHeight. Example: 300 + 40 + 23 + 2×4 = 371.
        /// </summary>
        private int MaxHeight
        {
            get
            {
                if (this.enforceMaximums)
                {
                    int maxHeight = this.control.MaximumSize.Height;

                    // if nothing is specified (zero), use the full screen
                    if (maxHeight <= 0)
                    {
                        maxHeight = Int32.MaxValue;
                    }
                    else
                    {
                        maxHeight += this.buttonPanel.MaximumSize.Height
                            + SystemInformation.CaptionHeight
                            + SystemInformation.HorizontalResizeBorderThickness * 2;
                    }

                    if (maxHeight < this.MinHeight)
                    {
                        maxHeight = this.MinHeight;
                    }

                    return maxHeight;
                }

                return Int32.MaxValue;
            }
        }
	}
}
