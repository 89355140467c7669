/*
 * Hosts a caller-supplied control in a form with a bottom bar of standard buttons chosen by
 * EditorButtons flags, plus optional user buttons and a checkbox. Every constructor funnels into
 * SetDialogOptions, which builds the layout, creates the buttons, wires the accept and cancel keys
 * and hands sizing to an ICommonEditorDialogSizer. A button click stores that button's
 * EditorResult and calls Close. FormClosing then offers the result to ButtonClicked subscribers,
 * who may veto it; otherwise it maps the result onto DialogResult. On close the window state, a
 * changed location and a resized size are saved through the sizer, and Dispose detaches the hosted
 * control so it outlives the dialog.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Elvizo.IXNEDEX.Managers.Help;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using log4net;

#endregion

namespace Elvizo.ESDCommonUI
{
	/// <summary>
	/// Class that provides the basis of our common dialog.  This class provides the ability
	/// to declare which buttons are supported, a standard client area window containing the
	/// control, and a help handler.
	/// </summary>
	public class CommonEditorDialog : Form
	{
        /// <summary>
        /// Shared logger; in this class only OnButtonEquivalent writes to it.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(CommonEditorDialog));

        /// <summary>
        /// Passing a null help manager means the Help flag alone decides whether a Help button is
        /// created.
        /// </summary>
        public CommonEditorDialog(Control Control): this(null, Control)
        {
        }

        /// <summary>
        /// Raised from FormClosing with the pending result; a subscriber sets Cancel on the shared
        /// argument to keep the dialog open.
        /// </summary>
        public event CommonEditorEventHandler ButtonClicked;

        public delegate void CommonEditorEventHandler (object sender, CommonEditorEventArg e);

        private readonly bool enforceMaximumSizes;
        /// <summary>
        /// Default store for persisted window geometry, used by the public constructors; only the
        /// internal constructor replaces it.
        /// </summary>
        private readonly IPreferencesRepository preferences = new PreferencesRepository();
        /// <summary>
        /// Re-entrancy guard for FormClosing: set while a close attempt is handled, cleared on
        /// Shown and whenever the close is cancelled.
        /// </summary>
        private bool formClosing = false;
        /// <summary>
        /// Set by ResizeEnd. WinForms also raises that event after the user moves the form, so a
        /// move alone is enough for FormClosed to save the size.
        /// </summary>
        private bool formResized = false;
        /// <summary>
        /// Location right after initial sizing; FormClosed saves the location only when it differs
        /// from this.
        /// </summary>
        private Point startingLocation = Point.Empty;
        private EditorButton acceptButton;
        private EditorButton cancelButton;
        private EditorResult result;
        private String Title;
        /// <summary>
        /// Running tab index handed to each created button in creation order.
        /// </summary>
        private int tabIndex;
        private EditorButtons buttons;
        private Control control;
        private DockStyle originalDockStyle;
        private UltraFlowLayoutManager buttonFlowLayoutManager;
        private IContainer components;
        private HelpManager helpManager;
        /// <summary>
        /// Width of the widest button so far; buttons are stretched to it, and it only grows.
        /// </summary>
        private int largestButtonWidth;
        private Panel rootPanel;
        private Panel controlPanel;
        private Elvizo.IXNEDEX.Controls.Panel panelBottom;
        private Elvizo.IXNEDEX.Controls.Panel panelOption;
        private Panel buttonPanel;
        /// <summary>
        /// Holds only buttons made by CreateButton, so buttons added with AddUserButton are ignored
        /// by RenameButton and by Dispose.
        /// </summary>
        private List<Button> usedButtons = new List<Button>();
        private String helpPrefix = String.Empty;

        /// <summary>
        /// Lets the caller supply the preferences store and decide whether the control's
        /// MaximumSize caps the dialog; the public constructors leave enforceMaximumSizes false.
        /// The title is the control's Text.
        /// </summary>
        internal CommonEditorDialog(Control Control, IPreferencesRepository preferences, bool enforceMaximumSizes)
        {
            this.preferences = preferences;
            this.enforceMaximumSizes = enforceMaximumSizes;
            this.SetDialogOptions(Control, Control.Text, EditorButtons.OKCancel, EditorButton.Button1, EditorButton.Button2, helpManager);
        }

        /// <summary>
        /// Titles the dialog with the hosted control's Text and uses the OK/Cancel bar, with
        /// Button1 accepting and Button2 cancelling.
        /// </summary>
        public CommonEditorDialog(HelpManager helpManager, Control Control)
		{
            this.SetDialogOptions(Control, Control.Text, EditorButtons.OKCancel, EditorButton.Button1, EditorButton.Button2, helpManager);
		}

        public CommonEditorDialog(Control Control, String Title): this(null, Control, Title)
        {
        }

        public CommonEditorDialog(HelpManager helpManager, Control Control, String Title)
		{
            this.SetDialogOptions(Control, Title, EditorButtons.OKCancel, EditorButton.Button1, EditorButton.Button2, helpManager);
		}

        public CommonEditorDialog(Control Control, String Title, EditorButtons Buttons) : this(null, Control, Title, Buttons)
        {
        }

        public CommonEditorDialog(HelpManager helpManager, Control Control, String Title, EditorButtons Buttons)
		{
            // Accept and cancel are derived with Help masked out. OK|Cancel and OK|Close give
            // Button1 and Button2, and OK alone gives Button1 with no cancel button. Any other
            // combination, for example Yes|No, leaves both None, so Enter and Escape are not
            // bound.
            EditorButton acceptButton = EditorButton.None;
            EditorButton cancelButton = EditorButton.None;

            // Set the default accept and cancel buttons
            if ((Buttons & ~EditorButtons.Help) == (EditorButtons.OK | EditorButtons.Cancel))
            {
                acceptButton = EditorButton.Button1;
                cancelButton = EditorButton.Button2;
            }
            else if ((Buttons & ~EditorButtons.Help) == EditorButtons.OK)
            {
                acceptButton = EditorButton.Button1;
            }
            else if ((Buttons & ~EditorButtons.Help) == (EditorButtons.OK | EditorButtons.Close))
            {
                acceptButton = EditorButton.Button1;
                cancelButton = EditorButton.Button2;
            }

            // Help is kept in Buttons, so without a help manager the flag creates a Help button.
            this.SetDialogOptions(Control, Title, Buttons, acceptButton, cancelButton, helpManager);
        }

        public CommonEditorDialog(Control Control, String Title, EditorButtons Buttons, EditorButton AcceptButton, EditorButton CancelButton) : this(null, Control, Title, Buttons, AcceptButton, CancelButton)
        {
        }

        public CommonEditorDialog(HelpManager helpManager, Control Control, String Title, EditorButtons Buttons, EditorButton AcceptButton, EditorButton CancelButton)
        {
            this.SetDialogOptions(Control, Title, Buttons, AcceptButton, CancelButton, helpManager);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    this.components.Dispose();
                }

                // Handlers are detached only from the tracked standard buttons.
                foreach (Button button in this.usedButtons)
                {
                    button.Click -= this.button_Click;
                }

                this.usedButtons.Clear();

                // Removing the hosted control before base.Dispose keeps it from being disposed
                // with the form's child controls, so the caller can still use it.
                this.controlPanel.Controls.Remove(this.control);
                this.control = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout. rootPanel fills the form and holds controlPanel (Fill, for the
        /// hosted control) above panelBottom (docked Bottom, 40 high). panelBottom holds the
        /// right-aligned, non-wrapping button flow and a hidden, disabled option panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonFlowLayoutManager = new Infragistics.Win.Misc.UltraFlowLayoutManager(this.components);
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.rootPanel = new System.Windows.Forms.Panel();
            this.controlPanel = new System.Windows.Forms.Panel();
            this.panelBottom = new Elvizo.IXNEDEX.Controls.Panel();
            this.panelOption = new Elvizo.IXNEDEX.Controls.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.buttonFlowLayoutManager)).BeginInit();
            this.rootPanel.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonFlowLayoutManager
            // 
            this.buttonFlowLayoutManager.ContainerControl = this.buttonPanel;
            this.buttonFlowLayoutManager.HorizontalAlignment = Infragistics.Win.Layout.DefaultableFlowLayoutAlignment.Right;
            this.buttonFlowLayoutManager.HorizontalGap = 10;
            this.buttonFlowLayoutManager.Margins.Bottom = 10;
            this.buttonFlowLayoutManager.Margins.Right = 10;
            this.buttonFlowLayoutManager.WrapItems = false;
            // 
            // buttonPanel
            // 
            this.buttonPanel.BackColor = System.Drawing.Color.Transparent;
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonPanel.Location = new System.Drawing.Point(2, 2);
            this.buttonPanel.Margin = new System.Windows.Forms.Padding(0);
            this.buttonPanel.MaximumSize = new System.Drawing.Size(960, 40);
            this.buttonPanel.MinimumSize = new System.Drawing.Size(40, 40);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(300, 40);
            this.buttonPanel.TabIndex = 2;
            // 
            // rootPanel
            // 
            this.rootPanel.BackColor = System.Drawing.Color.Transparent;
            this.rootPanel.Controls.Add(this.controlPanel);
            this.rootPanel.Controls.Add(this.panelBottom);
            this.rootPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rootPanel.Location = new System.Drawing.Point(0, 0);
            this.rootPanel.Name = "rootPanel";
            this.rootPanel.Size = new System.Drawing.Size(304, 281);
            this.rootPanel.TabIndex = 0;
            // 
            // controlPanel
            // 
            this.controlPanel.BackColor = System.Drawing.SystemColors.Control;
            this.controlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlPanel.Location = new System.Drawing.Point(0, 0);
            this.controlPanel.Margin = new System.Windows.Forms.Padding(0);
            this.controlPanel.Name = "controlPanel";
            this.controlPanel.Size = new System.Drawing.Size(304, 241);
            this.controlPanel.TabIndex = 3;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonPanel);
            this.panelBottom.Controls.Add(this.panelOption);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 241);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Padding = new System.Windows.Forms.Padding(2);
            this.panelBottom.Size = new System.Drawing.Size(304, 40);
            this.panelBottom.TabIndex = 3;
            // 
            // panelOption
            // 
            this.panelOption.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.panelOption.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelOption.Enabled = false;
            this.panelOption.Location = new System.Drawing.Point(0, 0);
            this.panelOption.Name = "panelOption";
            this.panelOption.Padding = new System.Windows.Forms.Padding(2);
            this.panelOption.Size = new System.Drawing.Size(0, 40);
            this.panelOption.TabIndex = 3;
            this.panelOption.Visible = false;
            // 
            // CommonEditorDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(304, 281);
            this.Controls.Add(this.rootPanel);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(310, 310);
            this.Name = "CommonEditorDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "OptionEditorDialog";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CommonEditorDialog_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CommonEditorDialog_FormClosed);
            this.Shown += new System.EventHandler(this.CommonEditorDialog_Shown);
            this.ResizeEnd += new System.EventHandler(this.CommonEditorDialog_ResizeEnd);
            ((System.ComponentModel.ISupportInitialize)(this.buttonFlowLayoutManager)).EndInit();
            this.rootPanel.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The hosted control; null after Dispose.
        /// </summary>
        public Control PrimaryControl
        {
            get { return this.control; }
        }

        internal UltraFlowLayoutManager ButtonFlowLayoutManager
        {
            get { return this.buttonFlowLayoutManager; }
        }

        internal Panel ControlPanel
        {
            get { return this.controlPanel; }
        }

        internal Panel ButtonPanel
        {
            get { return this.buttonPanel; }
        }

        /// <summary>
        /// Assigned at the end of construction and settable, so another sizer can be substituted;
        /// every layout-changing method re-runs its AdjustSizing.
        /// </summary>
        internal ICommonEditorDialogSizer Sizer { get; set; }


        /// <summary>
        /// Result of the button that ended, or last tried to end, the dialog. It is Cancel from
        /// Shown until a button is clicked, and it falls back to Cancel or None after a vetoed
        /// close.
        /// </summary>
        public EditorResult Result
        {
            get
            {
                return this.result;
            }
        }

        public HelpManager HelpManager
        {
            get
            {
                return this.helpManager;
            }
            set
            {
                this.helpManager = value;
            }
        }

        /// <summary>
        /// Passed to HelpManager.ShowHelp together with the hosted control.
        /// </summary>
        public String HelpPrefix
        {
            get
            {
                return this.helpPrefix;
            }
            set
            {
                this.helpPrefix = value;
            }
        }

        /// <summary>
        /// Inserts a caller-owned button at a child position and renumbers the tab order to follow
        /// child order. If the new button is the widest, every button in the bar is widened to
        /// match, and then sizing is re-run. The dialog does not hook its Click event, so the
        /// caller handles it.
        /// </summary>
        public void AddUserButton(Button button, int position)
        {
            button.UseVisualStyleBackColor = true;
            button.AutoSize = true;

            this.buttonPanel.Controls.Add(button);
            this.buttonPanel.Controls.SetChildIndex(button, position);

            // Example: inserting at position 0 in a bar of OK and Cancel gives tab indexes new=0,
            // OK=1, Cancel=2.
            for (int i=0; i<this.buttonPanel.Controls.Count; i++)
            {
                this.buttonPanel.Controls[i].TabIndex = i;
            }

            if (button.Width > this.largestButtonWidth)
            {
                this.largestButtonWidth = button.Width;

                foreach (Control control in this.buttonPanel.Controls)
                {
                    if (control is Button)
                    {
                        ((Button)control).Width = this.largestButtonWidth;
                    }
                }
            }

            this.Sizer.AdjustSizing();
        }


        /// <summary>
        /// Add a checkbox in the button panel so that it is positioned just to the left of
        /// other buttons in the panel.
        /// </summary>
        /// <param name="checkBox">The form CheckBox to be added to the ButtonPanel.</param>
        /// <param name="position">Where in the ButtonPanel the checkbox is intended to be (usually 0).</param>
        public void AddCheckBox(CheckBox checkBox, int position)
        {
            Panel buttons = this.buttonPanel;
            checkBox.Anchor = AnchorStyles.Left;
            buttons.Controls.Add(checkBox);
            buttons.Controls.SetChildIndex(checkBox, position);

            // Same renumbering as AddUserButton, so the checkbox's tab stop follows its child
            // position.
            for (int i = 0; i < buttons.Controls.Count; i++)
            {
                buttons.Controls[i].TabIndex = i;
            }

            checkBox.Location = new System.Drawing.Point(16, 8);
            this.Sizer.AdjustSizing(); 
        } 

        /// <summary>
        /// Only removes the button from the bar; tab indexes, button widths and sizing are left
        /// unchanged.
        /// </summary>
        public void RemoveUserButton(Button button)
        {
            this.buttonPanel.Controls.Remove(button);
        }

        /// <summary>
        /// Matches on the EditorResult stored in each created button's Tag; nothing happens if no
        /// such button was created.
        /// </summary>
        public void RenameButton(EditorResult resultButton, String newName)
        {
            foreach(Button button in this.usedButtons)
            {
                if ((EditorResult)button.Tag == resultButton)
                {
                    button.Text = newName;
                }
            }
        }

        /// <summary>
        /// Replaces the accept button chosen at construction, for example with a user button.
        /// </summary>
        public void SetUserAcceptButton(Button button)
        {
            this.AcceptButton = button;
        }


        /// <summary>
        /// Applies one auto-size flag and mode to the form and to its root, control and button
        /// panels, and hides the size grip while auto-sizing is on.
        /// </summary>
        public void SetAutoSize(bool autoSize,AutoSizeMode mode)
        {
            //Set the autoSize properties of the dialog
            this.AutoSize = autoSize;
            this.AutoSizeMode = mode;
            this.rootPanel.AutoSize = 
                this.ControlPanel.AutoSize = this.ButtonPanel.AutoSize = autoSize;
            this.rootPanel.AutoSizeMode = 
                this.ControlPanel.AutoSizeMode = this.ButtonPanel.AutoSizeMode = mode;

            this.SizeGripStyle = autoSize ?
                SizeGripStyle.Hide : SizeGripStyle.Show;

            //Refresh the form
            this.Refresh();
        }

        /// <summary>
        /// Keeps the form's current AutoSizeMode.
        /// </summary>
        public void SetAutoSize(bool autoSize)
        {
            this.SetAutoSize(autoSize, this.AutoSizeMode);
        }


        /// <summary>
        /// The steps run in a fixed order. Controls must exist before buttons are added, and
        /// control and helpManager must be set before CreateButtonBar asks HasHelp. Buttons must
        /// exist before accept and cancel are looked up, and the control must be in its panel
        /// before the sizer captures it.
        /// </summary>
        private void SetDialogOptions(Control Control, String Title, EditorButtons Buttons, EditorButton AcceptButton, EditorButton CancelButton, HelpManager HelpManager)
        {
            InitializeComponent();
            this.Icon = Elvizo.IXNEDEX.Utilities.ImageManager.GetAppIcon();
            this.control = Control;
            this.helpManager = HelpManager;
            this.Title = Title;
            this.buttons = Buttons;
            this.CreateButtonBar();
            this.acceptButton = AcceptButton;
            this.cancelButton = CancelButton;
            this.helpManager = HelpManager;

            // The enum's numeric value minus one indexes the buttons in creation order; with
            // OKCancel that order is OK, then Cancel.
            if ((int)AcceptButton != 0)
            {
                this.AcceptButton = (Button)this.buttonPanel.Controls[(int)AcceptButton-1];
            }

            if ((int)CancelButton != 0)
            {
                this.CancelButton = (Button)this.buttonPanel.Controls[(int)CancelButton-1];
            }

            this.StartPosition = FormStartPosition.CenterParent;

            // Add the control to the client area
            this.controlPanel.Controls.Add(this.control);

            // Created only now because its constructor reads the primary control and the panels
            // through the dialog's properties.
            this.Sizer = new CommonEditorDialogSizer(this, this.preferences, this.enforceMaximumSizes);

            // Set the Dialog title
            this.Text = this.Title;

            //Save the original DockStyle, so we can restore it when closing
            this.originalDockStyle = this.control.Dock;
            // AdjustSizing docks the control to Fill, which is why the original dock style is
            // captured first.
            this.Sizer.AdjustSizing();

            // Captured after sizing, so a persisted location already applied counts as the start
            // and is saved again only if the user moves the dialog.
            this.startingLocation = this.Location; 
        }

        /// <summary>
        /// Buttons are created in a fixed order that sets their child index: OK, then Cancel or
        /// else Close, Retry, Apply, YesToAll, Yes, NoToAll, No, then Help. Cancel takes
        /// precedence, so Cancel|Close yields only Cancel.
        /// </summary>
        private void CreateButtonBar()
        {
            if ((this.buttons & EditorButtons.OK) == EditorButtons.OK)
            {
                this.CreateButton("OK", Properties.Resources.OKButtonLabel, EditorResult.OK);
            }
            
            if ((this.buttons & EditorButtons.Cancel) == EditorButtons.Cancel)
			{
                this.CreateButton("Cancel", Properties.Resources.CancelButtonLabel, EditorResult.Cancel);
			}
            else if ((this.buttons & EditorButtons.Close) == EditorButtons.Close)
            {
                this.CreateButton("Close", Properties.Resources.CloseButtonLabel, EditorResult.Close);
            }

            if ((this.buttons & EditorButtons.Retry) == EditorButtons.Retry)
            {
                this.CreateButton("Retry", Properties.Resources.RetryButtonLabel, EditorResult.Retry);
            }

            if ((this.buttons & EditorButtons.Apply) == EditorButtons.Apply)
            {
                this.CreateButton("Apply", Properties.Resources.ApplyButtonLabel, EditorResult.Apply);
            }

            if ((this.buttons & EditorButtons.YesToAll) == EditorButtons.YesToAll)
            {
                this.CreateButton("YesToAll", Properties.Resources.YeToAllButtonLabel, EditorResult.YesToAll);
            }

            if ((this.buttons & EditorButtons.Yes) == EditorButtons.Yes)
            {
                this.CreateButton("Yes", Properties.Resources.YesButtonLabel, EditorResult.Yes);
            }

            if ((this.buttons & EditorButtons.NoToAll) == EditorButtons.NoToAll)
            {
                this.CreateButton("NoToAll", Properties.Resources.NoToAllButtonLabel, EditorResult.NoToAll);
            }

            if ((this.buttons & EditorButtons.No) == EditorButtons.No)
            {
                this.CreateButton("No", Properties.Resources.NoButtonLabel, EditorResult.No);
            }

            // Without a help manager the Help flag decides. With one, the button appears exactly
            // when the manager reports help for the hosted control, whatever the flag says.
            bool createHelpButton = false;

            if (this.helpManager == null)
            {
                if ((this.buttons & EditorButtons.Help) == EditorButtons.Help)
                {
                    createHelpButton = true;
                }
            }
            else if (this.helpManager.HasHelp(this.control))
            {
                createHelpButton = true;
            }

            if (createHelpButton)
            {
                this.CreateButton("Help", Properties.Resources.HelpButtonLabel, EditorResult.Help);
                // Also routes the form's HelpRequested (the F1 key) to the same help display as
                // the button.
                this.HelpRequested += this.CommonEditorDialog_HelpRequested;
            }

            // Widths are equalised only after all buttons exist, because largestButtonWidth is
            // final only then.
            foreach (Button button in this.usedButtons)
            {
                button.Width = this.largestButtonWidth;
            }
        }

        private void CommonEditorDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            this.OnHelp();
        }

        private void CreateButton(String name, String text, EditorResult optionResult)
        {
            Button button = new Button
            {
                AutoSize = true,
                Location = new System.Drawing.Point(0, 0),
                Name = name,
                UseVisualStyleBackColor = true,
                TabIndex = this.tabIndex++,
                Text = text,
                Tag = optionResult
            };

            this.buttonPanel.Controls.Add(button);
            // Every created button closes the dialog through button_Click, with its Tag as the
            // result.
            button.Click += this.button_Click;

            this.usedButtons.Add(button);

            if (button.Width > this.largestButtonWidth)
            {
                this.largestButtonWidth = button.Width;
            }
        }

        /// <summary>
        /// Does not set DialogResult itself; Close leads to FormClosing, which consults
        /// ButtonClicked and maps the result.
        /// </summary>
        private void button_Click(Object sender, EventArgs e)
        {
            Button button = (Button)sender;
            this.result = (EditorResult)button.Tag;
            this.Close();
        }

        /// <summary>
        /// All subscribers share one argument object, so the last one to set Cancel decides; with
        /// no subscribers the close goes ahead.
        /// </summary>
        private bool OnButtonClicked(CommonEditorEventArg e)
        {
            if (this.ButtonClicked != null)
            {
                this.ButtonClicked(this, e);
            }

            return e.Cancel;
        }

        /// <summary>
        /// Without a help manager the static fallback is used and the help prefix is ignored.
        /// </summary>
        private void OnHelp()
        {
            if (this.helpManager != null)
            {
                this.helpManager.ShowHelp(this.control, this.helpPrefix);
            }
            else
            {
                HelpManager.StaticShowHelp(this.control);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (this.Visible)
            {
                if (this.AcceptButton != null)
                {
                    // Makes the accept button draw as the default button when the dialog appears.
                    this.AcceptButton.NotifyDefault(true);
                }
                // Bug 34866: Set focus to control inside dialog, so btn with focus (not Close) used for dlg when <Enter> is pressed
                this.control.Select();
            }
        }

        /// <summary>
        /// For callers whose hosted control changed size; recomputes all limits and reapplies the
        /// persisted size, location and state.
        /// </summary>
        public void HandleClientResizing()
        {
            this.Sizer.AdjustSizing();
        }

        /// <summary>
        /// Only OK and Apply can be toggled; any other value, including combined flags, throws. It
        /// also throws when no control in the bar carries the matching result, for example OK on a
        /// Yes|No dialog.
        /// </summary>
        public void EnableButton(EditorButtons button, bool enabled)
        {
            EditorResult result = EditorResult.OK;

            switch (button)
            {
                case EditorButtons.OK:
                    result = EditorResult.OK;
                    break;
                case EditorButtons.Apply:
                    result = EditorResult.Apply;
                    break;
                default:
                    throw new System.ArgumentException("button");
            }

            for (int i = 0; i < this.buttonPanel.Controls.Count; i++)
            {
                // Equals compares against the boxed Tag, so controls with other or null tags are
                // skipped.
                if (result.Equals(this.buttonPanel.Controls[i].Tag))
                {
                    this.buttonPanel.Controls[i].Enabled = enabled;
                    return;
                }
            }

            throw new System.ArgumentException("button");
        }

        /// <summary>
        /// Ends the dialog with args.ButtonClicked as if that button were pressed, unless a
        /// ButtonClicked handler vetoes it in FormClosing, which offers the button to them once.
        /// </summary>
        public void OnButtonEquivalent(object sender, CommonEditorEventArg args)
        {
            log.Debug("OnAcceptAction");
            this.result = args.ButtonClicked;
            this.Close();
        }

        /// <summary>
        /// Window state is saved every time, but location and size only in the Normal state, so a
        /// maximized or minimized dialog keeps its last normal geometry.
        /// </summary>
        private void CommonEditorDialog_FormClosed(object sender, FormClosedEventArgs e)
        {           
            this.Sizer.PersistedWindowState = this.WindowState;

            if (this.WindowState == FormWindowState.Normal)
            {
                if (this.startingLocation != this.Location)
                {
                    this.Sizer.PersistedLocation = this.Location;
                }
                if (this.formResized)
                {
                    this.Sizer.PersistedSize = this.Size;
                }
            }

            // Restore the DockStyle of the panel
            this.control.Dock = this.originalDockStyle;
        }

        private void CommonEditorDialog_Shown(object sender, EventArgs e)
        {
            // Set the default result
            this.result = EditorResult.Cancel;

            // Fill is applied while shown and undone in FormClosed, so the control keeps its own
            // dock style outside the dialog.
            this.control.Dock = DockStyle.Fill;

            // Clears any guard left from an earlier showing so the first close is processed.
            this.formClosing = false;
        }

        private void CommonEditorDialog_ResizeEnd(object sender, EventArgs e)
        {
            this.formResized = true;
        }

        /// <summary>
        /// Decides whether a close goes ahead and, if so, which DialogResult it reports.
        /// </summary>
        private void CommonEditorDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Skips a second pass while a close is already being handled.
            if (this.formClosing)
            {
                return;
            }

            this.formClosing = true;
#pragma warning disable 618
            // Only a user-initiated close asks ButtonClicked subscribers. Close called from code
            // also arrives as UserClosing, so button clicks take that path. Other reasons, such as
            // the owner or Windows closing, force Cancel without asking.
            if (e.CloseReason != CloseReason.UserClosing)
            {
                this.DialogResult = DialogResult.Cancel;
            }
#pragma warning restore 618
            else if (this.OnButtonClicked(new CommonEditorEventArg(false, this.result)))
            {
                e.Cancel = true;
            }
            else
            {
                // Several results collapse onto one DialogResult: Close to Cancel, Apply to OK,
                // YesToAll to Yes and NoToAll to No. Help shows help and keeps the dialog open.
                switch (this.result)
                {
                    case EditorResult.OK:
                        this.DialogResult = DialogResult.OK;
                        break;
                    case EditorResult.Cancel:
                        this.DialogResult = DialogResult.Cancel;
                        break;
                    case EditorResult.Close:
                        this.DialogResult = DialogResult.Cancel;
                        break;
                    case EditorResult.Apply:
                        this.DialogResult = DialogResult.OK;
                        break;
                    case EditorResult.Help:
                        {
                            this.OnHelp();

                            // Don't close
                            e.Cancel = true;
                            this.formClosing = false;
                            break;
                        }
                    case EditorResult.Retry:
                        this.DialogResult = DialogResult.Retry;
                        break;
                    case EditorResult.Yes:
                        this.DialogResult = DialogResult.Yes;
                        break;
                    case EditorResult.YesToAll:
                        this.DialogResult = DialogResult.Yes;
                        break;
                    case EditorResult.No:
                        this.DialogResult = DialogResult.No;
                        break;
                    case EditorResult.NoToAll:
                        this.DialogResult = DialogResult.No;
                        break;
                }
            }

            // After any veto the guard is cleared for the next attempt. The result falls back to
            // Cancel when a cancel button exists, otherwise to None. Example: if a subscriber
            // vetoes OK, Result then reads Cancel.
            if (e.Cancel)
            {
                this.formClosing = false;
                this.result = this.CancelButton != null ? EditorResult.Cancel : EditorResult.None;
            }
        }
    }
}
