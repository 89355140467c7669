/*
 * A WinForms user control that edits the runtime record settings of a database source: a starting
 * record, a limit on the number of records chosen with two radio buttons, and an optional row
 * fetch size turned on by a checkbox. The public properties convert between the child controls and
 * integers, falling back to 0 or 100 when the text does not parse. Edits in the child controls go
 * through ControlChanged and OnContentChanged to raise ContentChanged. The constructor wires those
 * handlers with RegisterEvents, and Dispose removes them. The starting and maximum record controls
 * stay hidden until SetRecordsConfigurationVisible(true) is called.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Elvizo.IXNEDEX.VisualQueryBuilder;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Infragistics.Win.UltraWinGrid;
using Elvizo.IXNEDEX.CM;
using System.ComponentModel;

namespace Elvizo.IXNEDEX.Controls.Database
{
    /// <summary>
    /// This user control allows a user to configure the runtime record settings of a database source.
    /// </summary>
    public class DatabaseSourceRuntimeUserControl : UserControl
    {
        #region Events

        /// <summary>
        /// Occurs when the user makes changes to the content inside of the control.
        /// </summary>
        public event EventHandler ContentChanged;

        #endregion
        #region Fields
        private TextEditor maximunRecordTextBox;
        private Panel panel1;
        private RadioButton maxRecordsRadioButton;
        private System.ComponentModel.Container components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox rowFetchSizeCheckBox;
        private System.Windows.Forms.Label startingRecordLabel;
        private RadioButton allRecordsRadioButton;
        private TextEditor startingRecordTextBox;
        private bool readOnly = false;
        private NumericEditor rowFetchSizeTextBox;
        /// <summary>
        /// Default fetch size. It is written into the box when the checkbox is checked, and
        /// RowFetchSize returns it when the checked box's text does not parse.
        /// </summary>
        private const int ROW_FETCH_SIZE = 100;

        #endregion

        #region Properties

        public bool ReadOnly
        {
            get { return this.readOnly; }
            set
            {
                this.readOnly = value;
                // SetReadOnly only touches the starting record and maximum record controls.
                // Setting false enables the maximum box even when "all records" is the checked
                // radio button.
                this.SetReadOnly();
            }
        }

        public int FirstRecord
        {
            get
            {
                int firstRecord = 0;
                try
                {
                    // int.Parse throws on empty or non-numeric text, and the catch turns that into
                    // 0. For example, "" gives 0 and "abc" gives 0, while "-5" parses and is
                    // returned unchanged.
                    firstRecord = int.Parse(startingRecordTextBox.Text);
                }
                catch
                {

                    firstRecord = 0;
                }
                return firstRecord;
            }
            set { this.startingRecordTextBox.Text = value.ToString(); }
        }

        public int MaxRows
        {
            get
            {
                int maxRows = 0;
                try
                {
                    // When "all records" is selected, the text is ignored and 0 is returned. The
                    // setter maps 0 back to "all records", so 0 round-trips as "no limit".
                    if (maxRecordsRadioButton.Checked)
                    {
                        maxRows = int.Parse(maximunRecordTextBox.Text);
                    }                    
                }
                catch
                {
                    maxRows = 0;
                }
                return maxRows;
            }
            set
            {                
                // This branch clears the text but leaves the maximum box's Enabled state as it
                // was.
                if(value == 0)
                {
                    this.maxRecordsRadioButton.Checked = false;
                    this.allRecordsRadioButton.Checked = true;
                    this.maximunRecordTextBox.Text = string.Empty;                    
                }
                else
                {
                    // Any nonzero value selects the limit, negatives included. The box is enabled
                    // here because the radio button's Click handler does not run on programmatic
                    // changes.
                    this.maxRecordsRadioButton.Checked = true;
                    this.maximunRecordTextBox.Text = value.ToString();
                    this.maximunRecordTextBox.Enabled = true;
                }
            }
        }

        public int RowFetchSize
        {
            get
            {
                int rowFetchSize = ROW_FETCH_SIZE;
                try
                {
                    // Unchecked always yields -1, whatever the text. When checked, "250" gives
                    // 250, while "" or "x" falls back to 100.
                    if(this.rowFetchSizeCheckBox.Checked)
                    {
                        rowFetchSize = int.Parse(this.rowFetchSizeTextBox.Text);
                    }
                    else
                    {
                        rowFetchSize = -1;
                    }                    
                }
                catch (Exception)
                {
                    rowFetchSize =  ROW_FETCH_SIZE;
                }
                return rowFetchSize;
            }
            set
            {
                // Detaching rowFetchCheckBox_Clicked keeps the CheckState change below from
                // overwriting the value just written with 100. ControlChanged is still attached,
                // so ContentChanged can still fire.
                this.rowFetchSizeCheckBox.CheckStateChanged -= new EventHandler(rowFetchCheckBox_Clicked);                
                if (value != -1)
                {
                    this.rowFetchSizeTextBox.Text = value.ToString();
                    this.rowFetchSizeCheckBox.CheckState = CheckState.Checked;
                    this.rowFetchSizeTextBox.Enabled = true;
                }
                else
                {
                    this.rowFetchSizeCheckBox.CheckState = CheckState.Unchecked;
                    this.rowFetchSizeTextBox.Enabled = false;
                    // "-1" matches the numeric editor's MinValue of -1 set in InitializeComponent.
                    this.rowFetchSizeTextBox.Text = "-1";
                }
                // Re-adds the same handler that InitializeComponent attached, so one subscription
                // remains after the setter.
                this.rowFetchSizeCheckBox.CheckStateChanged += new EventHandler(rowFetchCheckBox_Clicked);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseSourceRuntimeUserControl"/> class.
        /// </summary>
        public DatabaseSourceRuntimeUserControl()
            : base()
        {
            // This call must come first, because it creates every child control used below.
            this.InitializeComponent();            
            this.maximunRecordTextBox.Enabled = false;
            this.allRecordsRadioButton.Checked = true;            
            // The defaults above are set before the handlers are attached, so those assignments do
            // not raise ContentChanged.
            this.RegisterEvents();
            // The starting and maximum record controls start hidden, while the row fetch controls
            // stay visible.
            this.SetRecordsConfigurationVisible(false);
            this.rowFetchSizeCheckBox.CheckState = CheckState.Unchecked;
            this.rowFetchSizeTextBox.Enabled = false;
        }

        /// <summary>
        /// Clean up resources
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Only the ControlChanged subscriptions are removed here. The Click,
                // CheckStateChanged and ValueChanged handlers wired in InitializeComponent stay
                // attached.
                this.UnRegisterEvents();
            }
            base.Dispose(disposing);
        }
        private void SetReadOnly()
        {
            // The row fetch checkbox and box are not affected by read-only mode.
            this.startingRecordTextBox.Enabled = !readOnly;
            this.maximunRecordTextBox.Enabled = !readOnly;
            this.allRecordsRadioButton.Enabled = !readOnly;
            this.maxRecordsRadioButton.Enabled = !readOnly;
        }
        private void RegisterEvents()
        {
            // All six inputs forward to ControlChanged. UnRegisterEvents must list the same six to
            // detach them.
            this.startingRecordTextBox.TextChanged += new EventHandler(this.ControlChanged);
            this.maximunRecordTextBox.TextChanged += new EventHandler(this.ControlChanged);
            this.allRecordsRadioButton.CheckedChanged += new EventHandler(this.ControlChanged);
            this.maxRecordsRadioButton.CheckedChanged += new EventHandler(this.ControlChanged);     
            this.rowFetchSizeCheckBox.CheckedChanged += new EventHandler(this.ControlChanged);
            this.rowFetchSizeTextBox.TextChanged += new EventHandler(this.ControlChanged);
        }

        /// <summary>
        /// Unhook events 
        /// </summary>
        private void UnRegisterEvents()
        {
            // Removing a freshly created delegate works because delegate equality compares target
            // and method.
            this.startingRecordTextBox.TextChanged -= new EventHandler(this.ControlChanged);
            this.maximunRecordTextBox.TextChanged -= new EventHandler(this.ControlChanged);
            this.allRecordsRadioButton.CheckedChanged -= new EventHandler(this.ControlChanged);
            this.maxRecordsRadioButton.CheckedChanged -= new EventHandler(this.ControlChanged);
            this.rowFetchSizeCheckBox.CheckedChanged -= new EventHandler(this.ControlChanged);
            this.rowFetchSizeTextBox.TextChanged -= new EventHandler(this.ControlChanged);
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseSourceRuntimeUserControl));
            this.maximunRecordTextBox = new TextEditor();
            this.panel1 = new Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.startingRecordLabel = new System.Windows.Forms.Label();
            this.allRecordsRadioButton = new RadioButton();
            this.maxRecordsRadioButton = new RadioButton();
            this.startingRecordTextBox = new TextEditor();
            this.rowFetchSizeCheckBox = new System.Windows.Forms.CheckBox();
            this.rowFetchSizeTextBox = new NumericEditor();
            ((System.ComponentModel.ISupportInitialize)(this.maximunRecordTextBox)).BeginInit();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.startingRecordTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rowFetchSizeTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // maximunRecordTextBox
            // 
            resources.ApplyResources(this.maximunRecordTextBox, "maximunRecordTextBox");
            this.maximunRecordTextBox.Name = "maximunRecordTextBox";
            this.maximunRecordTextBox.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.maximunRecordTextBox.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.startingRecordLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.maximunRecordTextBox, 4, 2);
            this.tableLayoutPanel1.Controls.Add(this.allRecordsRadioButton, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.maxRecordsRadioButton, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.startingRecordTextBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.rowFetchSizeCheckBox, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.rowFetchSizeTextBox, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // startingRecordLabel
            // 
            resources.ApplyResources(this.startingRecordLabel, "startingRecordLabel");
            this.startingRecordLabel.BackColor = System.Drawing.Color.Transparent;
            this.startingRecordLabel.Name = "startingRecordLabel";
            // 
            // allRecordsRadioButton
            // 
            resources.ApplyResources(this.allRecordsRadioButton, "allRecordsRadioButton");
            this.tableLayoutPanel1.SetColumnSpan(this.allRecordsRadioButton, 2);
            this.allRecordsRadioButton.Name = "allRecordsRadioButton";
            this.allRecordsRadioButton.Click += new System.EventHandler(this.allRecordsRadioButton_Click);
            // 
            // maxRecordsRadioButton
            // 
            resources.ApplyResources(this.maxRecordsRadioButton, "maxRecordsRadioButton");
            this.maxRecordsRadioButton.Name = "maxRecordsRadioButton";
            this.maxRecordsRadioButton.Click += new System.EventHandler(this.maxRecordsRadioButton_Click);
            // 
            // startingRecordTextBox
            // 
            resources.ApplyResources(this.startingRecordTextBox, "startingRecordTextBox");
            this.startingRecordTextBox.Name = "startingRecordTextBox";
            this.startingRecordTextBox.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.startingRecordTextBox.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            // 
            // rowFetchSizeCheckBox
            // 
            resources.ApplyResources(this.rowFetchSizeCheckBox, "rowFetchSizeCheckBox");
            this.rowFetchSizeCheckBox.Name = "rowFetchSizeCheckBox";
            this.rowFetchSizeCheckBox.UseVisualStyleBackColor = true;
            this.rowFetchSizeCheckBox.CheckStateChanged += new System.EventHandler(this.rowFetchCheckBox_Clicked);
            // 
            // rowFetchSizeTextBox
            // 
            resources.ApplyResources(this.rowFetchSizeTextBox, "rowFetchSizeTextBox");
            this.rowFetchSizeTextBox.MinValue = -1;
            this.rowFetchSizeTextBox.Name = "rowFetchSizeTextBox";
            this.rowFetchSizeTextBox.PromptChar = ' ';
            this.rowFetchSizeTextBox.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.rowFetchSizeTextBox.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.rowFetchSizeTextBox.Value = -1;
            this.rowFetchSizeTextBox.ValueChanged += new EventHandler(this.OnContentChanged);    
            // 
            // DatabaseSourceRuntimeUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panel1);
            this.Name = "DatabaseSourceRuntimeUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.maximunRecordTextBox)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.startingRecordTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rowFetchSizeTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Event Handlers
        
        /// <summary>
        /// This runs only on user clicks, not when Checked is set in code, which is why the MaxRows
        /// setter enables the box itself.
        /// </summary>
        private void maxRecordsRadioButton_Click(object sender, EventArgs e)
        {
            this.maximunRecordTextBox.Enabled = true;
        }

        private void allRecordsRadioButton_Click(object sender, EventArgs e)
        {
            this.maximunRecordTextBox.Enabled = false;
        }
        
        private void OnContentChanged(object sender, EventArgs e)
        {
            // The null check covers the case with no subscribers. The sender passed on is the
            // child control that changed, not this user control.
            if (null != ContentChanged)
                this.ContentChanged.Invoke(sender, e);
        }

        private void ControlChanged(object sender, EventArgs e)
        {
            this.OnContentChanged(sender, e);
        }

        private void rowFetchCheckBox_Clicked(object sender, EventArgs e)
        {
            // Each check resets the text to 100, discarding any earlier value. Unchecking only
            // disables the box and leaves its text.
            this.rowFetchSizeTextBox.Enabled = this.rowFetchSizeCheckBox.CheckState == CheckState.Checked ? true : false;
            if (this.rowFetchSizeCheckBox.CheckState == CheckState.Checked)
            {
                this.rowFetchSizeTextBox.Text = ROW_FETCH_SIZE.ToString();
            }
            this.OnContentChanged(sender, e);
        }

        #endregion

        /// <summary>
        /// This affects only the starting and maximum record controls. The row fetch controls keep
        /// their visibility.
        /// </summary>
        public void SetRecordsConfigurationVisible(bool visible)
        {
            this.startingRecordLabel.Visible = visible;
            this.startingRecordTextBox.Visible = visible;
            this.maximunRecordTextBox.Visible = visible;
            this.allRecordsRadioButton.Visible = visible;
            this.maxRecordsRadioButton.Visible = visible;
        }

        #endregion

    }
}
