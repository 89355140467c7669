/*
 * Edits one database connection held by a DBConnectionManager model: either the model's selected
 * connection or, when none is selected, a new one obtained from the model. Two in-memory
 * DataTables back the UI. The drivers table feeds the driver combo, and the options table feeds
 * the options grid, which is refilled from the chosen driver each time the combo selection
 * changes. Combo positions are mapped back to the model's AvailableDatabases list by index,
 * shifted by one when a prompt row sits at the top. Test builds or reuses a connection from the
 * grid values and asks the model to test it; OK validates the name and driver, then updates or
 * creates the connection through the model and closes with an OK result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Elvizo.IXNEDEX.Common.Applications.Management.Properties;
using Elvizo.IXNEDEX.Controls;
using Elvizo.IXNEDEX.CM;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using log4net;
using Label = Elvizo.IXNEDEX.Controls.Label;
using Button = Elvizo.IXNEDEX.Controls.Button;
using MessageBox = Elvizo.IXNEDEX.CM.MessageBox;

namespace Elvizo.IXNEDEX.Common.Applications.Management.DBConnectionManager
{
	public class DBConnectionManagerDialog : ThemeForm
	{
        #region Constructors

        /// <summary>
        /// LoadData does nothing when the model is null, but the OK and Test handlers use the model
        /// and the connection without null checks.
        /// </summary>
        public DBConnectionManagerDialog(DBConnectionManager model)
        {
            _Model = model;
			
            InitializeComponent();

            this.Icon = ImageHelper.GetAppIcon();

            // The password editor is hidden and parented to the form; OptionsGrid_InitializeRow
            // attaches it as the Value cell editor of password rows.
            _PasswordEditor.Visible = false;  
            this.Controls.Add(_PasswordEditor);        

            // Both tables must exist before the grid handlers and LoadData run, because those
            // write rows into the tables and bind them.
            CreateOptionsTable();
            CreateDriversTable();

		    // These grid handlers are attached before LoadData, so the option rows it adds for the
		    // connection's driver are masked too, as are those of a later driver selection.
		    OptionsGrid.AfterRowActivate += OptionsGrid_AfterRowActivate;
		    OptionsGrid.InitializeRow += OptionsGrid_InitializeRow;
            LoadData();
        }

        #endregion

        #region Public Methods
        #endregion
        #region Protected Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
                // Detaches each handler this class attached, including the designer's button and
                // combo wiring, before clearing the tables and dropping the model and connection
                // references.
                OptionsGrid.AfterRowActivate -= OptionsGrid_AfterRowActivate;
		        OptionsGrid.InitializeRow -= OptionsGrid_InitializeRow;
                OkButton.Click -= OkButton_Click;
                CanButton.Click -= CanButton_Click;
		        TestButton.Click -= TestButton_Click;
                DatabaseCombo.SelectedIndexChanged -= DatabaseCombo_SelectedIndexChanged;

                _OptionsTable.Clear();
                _DriversTable.Clear();

                _Model = null;
                _Connection = null;
			}
			base.Dispose( disposing );
        }
        #endregion
        #region Private Fields

        // Members
        private Label label1;
        private ToolTip toolTips;
        private Button OkButton;
        private Button TestButton;
        private TextEditor NameBox;
        private Button CanButton;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Supplies the selected connection, the driver list, the existing connections and the
        /// test, update and create operations.
        /// </summary>
        private DBConnectionManager _Model = null;
        /// <summary>
        /// Connection being edited: the model's selected one, or a new one from GetNewConnection
        /// that LoadData also makes the model's selection.
        /// </summary>
        private DataSourceConnection _Connection = null;
        /// <summary>
        /// Grid rows in the column order display name, hidden option key, value, required flag;
        /// AddNewOption and GetOptions address these columns by position.
        /// </summary>
        private DataTable _OptionsTable = null;
        /// <summary>
        /// One row per model driver in AvailableDatabases order, optionally preceded by the prompt
        /// row; GetSelectedDataSource relies on that order.
        /// </summary>
        private DataTable _DriversTable = null;
        private Grid OptionsGrid;
        private Label label2;
        private BevelLabel bevelLabel1;
        private System.Windows.Forms.ComboBox DatabaseCombo;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// A single masked editor, shared by every password row.
        /// </summary>
        private UltraTextEditor _PasswordEditor = new UltraTextEditor();
        
        #endregion
		
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBConnectionManagerDialog));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            this.label1 = new Elvizo.IXNEDEX.Controls.Label();
            this.OkButton = new Elvizo.IXNEDEX.Controls.Button();
            this.CanButton = new Elvizo.IXNEDEX.Controls.Button();
            this.TestButton = new Elvizo.IXNEDEX.Controls.Button();
            this.NameBox = new Elvizo.IXNEDEX.Controls.TextEditor();
            this.toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.OptionsGrid = new Elvizo.IXNEDEX.Controls.Grid();
            this.label2 = new Elvizo.IXNEDEX.Controls.Label();
            this.bevelLabel1 = new Elvizo.IXNEDEX.Controls.BevelLabel();
            this.DatabaseCombo = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.NameBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OptionsGrid)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.MinimumSize = new System.Drawing.Size(110, 13);
            this.label1.Name = "label1";
            // 
            // OkButton
            // 
            resources.ApplyResources(this.OkButton, "OkButton");
            appearance1.BackColor = System.Drawing.SystemColors.Control;
            appearance1.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.OkButton.Appearance = appearance1;
            this.OkButton.MinimumSize = new System.Drawing.Size(90, 25);
            this.OkButton.Name = "OkButton";
            this.OkButton.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.OkButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.OkButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // CanButton
            // 
            appearance2.BackColor = System.Drawing.SystemColors.Control;
            appearance2.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            this.CanButton.Appearance = appearance2;
            resources.ApplyResources(this.CanButton, "CanButton");
            this.CanButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CanButton.MinimumSize = new System.Drawing.Size(90, 25);
            this.CanButton.Name = "CanButton";
            this.CanButton.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.CanButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.CanButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.CanButton.Click += new System.EventHandler(this.CanButton_Click);
            // 
            // TestButton
            // 
            resources.ApplyResources(this.TestButton, "TestButton");
            appearance3.BackColor = System.Drawing.SystemColors.Control;
            appearance3.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            this.TestButton.Appearance = appearance3;
            this.TestButton.MinimumSize = new System.Drawing.Size(90, 25);
            this.TestButton.Name = "TestButton";
            this.toolTips.SetToolTip(this.TestButton, resources.GetString("TestButton.ToolTip"));
            this.TestButton.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.TestButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.TestButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.TestButton.Click += new System.EventHandler(this.TestButton_Click);
            // 
            // NameBox
            // 
            resources.ApplyResources(this.NameBox, "NameBox");
            this.NameBox.Name = "NameBox";
            this.NameBox.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.NameBox.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            // 
            // OptionsGrid
            // 
            this.OptionsGrid.AllowDrop = true;
            resources.ApplyResources(this.OptionsGrid, "OptionsGrid");
            this.tableLayoutPanel1.SetColumnSpan(this.OptionsGrid, 2);
            this.OptionsGrid.Cursor = System.Windows.Forms.Cursors.Default;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            this.OptionsGrid.DisplayLayout.Appearance = appearance5;
            appearance6.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            resources.ApplyResources(appearance6.FontData, "appearance5.FontData");
            appearance6.ForceApplyResources = "FontData";
            this.OptionsGrid.DisplayLayout.CaptionAppearance = appearance6;
            this.OptionsGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.OptionsGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.OptionsGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.OptionsGrid.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.OptionsGrid.DisplayLayout.Override.AllowGroupMoving = Infragistics.Win.UltraWinGrid.AllowGroupMoving.NotAllowed;
            this.OptionsGrid.DisplayLayout.Override.AllowGroupSwapping = Infragistics.Win.UltraWinGrid.AllowGroupSwapping.NotAllowed;
            this.OptionsGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.OptionsGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.OptionsGrid.DisplayLayout.Override.CellAppearance = appearance7;
            this.OptionsGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.Edit;
            this.OptionsGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance8.BackColor = System.Drawing.SystemColors.Window;
            this.OptionsGrid.DisplayLayout.Override.TemplateAddRowCellAppearance = appearance8;
            this.OptionsGrid.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControlOnLastCell;
            this.OptionsGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.OptionsGrid.Name = "OptionsGrid";
            this.OptionsGrid.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.OptionsGrid.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // bevelLabel1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.bevelLabel1, 2);
            resources.ApplyResources(this.bevelLabel1, "bevelLabel1");
            this.bevelLabel1.Name = "bevelLabel1";
            // 
            // DatabaseCombo
            // 
            resources.ApplyResources(this.DatabaseCombo, "DatabaseCombo");
            this.DatabaseCombo.FormattingEnabled = true;
            this.DatabaseCombo.Name = "DatabaseCombo";
            this.DatabaseCombo.SelectedIndexChanged += new System.EventHandler(this.DatabaseCombo_SelectedIndexChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.OptionsGrid, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.DatabaseCombo, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.bevelLabel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.NameBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel1, 2);
            this.flowLayoutPanel1.Controls.Add(this.OkButton);
            this.flowLayoutPanel1.Controls.Add(this.TestButton);
            this.flowLayoutPanel1.Controls.Add(this.CanButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // DBConnectionManagerDialog
            // 
            this.AcceptButton = this.OkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.CanButton;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimizeBox = false;
            this.Name = "DBConnectionManagerDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            ((System.ComponentModel.ISupportInitialize)(this.NameBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OptionsGrid)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion Windows Form Designer generated code

        #region Private Methods
        /// <summary>
        /// Closes without saving; this button's DialogResult is Cancel, and it is also the form's
        /// CancelButton.
        /// </summary>
        private void CanButton_Click( object sender, EventArgs e )
        {
            this.Close();
        }
        private void LoadData()
        {
            if (_Model != null) {                
                _Connection = _Model.SelectedConnection;
                
                // A connection that is already selected keeps its name fixed, while a new
                // connection's name stays editable.
                SetConnectionNameReadOnly(_Connection != null);
                
                if (_Connection == null) {                    
                    // With nothing selected, a fresh connection is obtained and stored back as the
                    // model's selection, so the rest of the method works on it.
                    _Connection = _Model.GetNewConnection();
                    _Model.SelectedConnection = _Connection;
                }
                
                // No messages please                
                DatabaseCombo.SelectedIndexChanged -= DatabaseCombo_SelectedIndexChanged;

                // Load possible Databases into combo
                LoadDriverTable(_Model.AvailableDatabases);

                // Add 'Please select database'                
                if (_Connection.DataSourceDriver == null
                        || _Connection.DataSourceDriver.ID == null)
                {
                    // The prompt row is added only when the connection has no driver. It is
                    // inserted at row 0, so every later combo index is one past the matching
                    // AvailableDatabases position.
                    AddPromptValue();
                }
                DatabaseCombo.DataSource = _DriversTable;
                DatabaseCombo.DisplayMember = "Name";
                DatabaseCombo.ValueMember = "id";                
                

                // Name box
                NameBox.Text = _Connection.Name;                

                // Options grid
                OptionsGrid.DataSource = _OptionsTable;
                // OptionName holds the raw option key used by GetOptions and the password check,
                // so it stays bound but hidden. Option and Required are read-only, shown gray and
                // skipped by Tab, so Tab moves between values.
                OptionsGrid.DisplayLayout.Bands[0].Columns["OptionName"].Hidden = true;
                OptionsGrid.DisplayLayout.Bands[0].Columns[Resources.Option].CellAppearance.BackColor = System.Drawing.Color.LightGray;
                OptionsGrid.DisplayLayout.Bands[0].Columns[Resources.Option].TabStop = false;
                OptionsGrid.DisplayLayout.Bands[0].Columns[Resources.Required].CellAppearance.BackColor = System.Drawing.Color.LightGray;
                OptionsGrid.DisplayLayout.Bands[0].Columns[Resources.Required].TabStop = false;
                
                // message on again
                DatabaseCombo.SelectedIndexChanged += DatabaseCombo_SelectedIndexChanged;
                // DropDownList blocks free text, so the selection is either one of the table rows
                // or none.
                DatabaseCombo.DropDownStyle = ComboBoxStyle.DropDownList;

                if (_Connection.DataSourceDriver != null
                            && _Connection.DataSourceDriver.ID != null)
                {
                    // No prompt row exists on this path, so the position in AvailableDatabases is
                    // also the combo index. Example: a driver third in the list gives index 2. An
                    // unmatched ID gives -1, which clears the selection and empties the grid.
                    DatabaseCombo.SelectedIndex =
                        ResolveDriverIndex(_Connection.DataSourceDriver.ID);

                    // Binding already selected row 0 while the handler was detached, so assigning
                    // 0 raises no change event; the handler is called directly to fill the options
                    // grid.
                    if (DatabaseCombo.SelectedIndex == 0)
                    {
                        DatabaseCombo_SelectedIndexChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Refills the grid with driver options first, then connection-string options. Required is
        /// set to true on the driver's own connection-string option objects before they are added,
        /// so those rows show as required.
        /// </summary>
        private void LoadOptionTable(DriverOptionsCollection options, 
            DriverOptionsCollection connStringOptions)
        {
            _OptionsTable.Clear();

            foreach (DriverOption opt in options)
            {
                AddNewOption(opt);
            }

            foreach (DriverOption opt in connStringOptions)
            {
                opt.Required = true;
                AddNewOption(opt);
            }
        }
        
        /// <summary>
        /// Rows follow the order of the list passed in, which LoadData takes from
        /// AvailableDatabases, keeping the combo positions aligned with that list.
        /// </summary>
        private void LoadDriverTable(IList<DataSourceDriver> databases)
        {
            log.Debug("load driver table");
            _DriversTable.Clear();

            foreach (DataSourceDriver ds in databases)
            {
                AddNewDriver(ds);
            }
        }

        /// <summary>
        /// The option name goes into both the display column and the hidden key column. The value
        /// comes from the connection's stored options, and the required flag is stored as the text
        /// yes or no.
        /// </summary>
        private void AddNewOption(DriverOption option)
        {
            DataRow row = _OptionsTable.NewRow();
            row[0] = option.Name;
            row[1] = option.Name;
            row[2] = GetOptionValue(option.Name);
            if (option.Required == true)
            {
                row[3] = "yes";
            }
            else
            {
                row[3] = "no";
            }

            _OptionsTable.Rows.Add(row);
        }

        /// <summary>
        /// The combo shows the first column; GetSelectedDataSource maps a chosen row back to its
        /// driver by position, not by any stored value.
        /// </summary>
        private void AddNewDriver(DataSourceDriver datasource)
        {
            DataRow row = _DriversTable.NewRow();

            row[0] = datasource.Name;
            row[1] = datasource.ID;            

            _DriversTable.Rows.Add(row);
        }

        /// <summary>
        /// HasPromptValue looks for this text, so row 0 is recognised by its display text alone.
        /// </summary>
        private void AddPromptValue()
        {
            DataRow row = _DriversTable.NewRow();

            row[0] = Resources.PleaseSelectDriver;
            row[1] = -1;

            _DriversTable.Rows.InsertAt(row, 0);
        }

        /// <summary>
        /// Looks up a stored option value by name, ignoring case, and returns the first match.
        /// Returns an empty string when there is no connection or no match, so a new connection
        /// shows blank values. Example: a stored name HOST matches a grid option Host.
        /// </summary>
        private string GetOptionValue(string label)
        {
            string value = "";

            if (_Connection != null)
            {
                foreach (DefinitionProperty member in _Connection.Options)
                {
                    if (member.name.ToLower() == label.ToLower())
                    {
                        value = member.value;
                        break;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Column order must stay as created, because AddNewOption writes and GetOptions reads by
        /// index. The visible column names come from resources, so grid code looks them up through
        /// the same resource strings.
        /// </summary>
        private void CreateOptionsTable()
        {
            _OptionsTable = new DataTable("DbOptions");
            DataColumn dataColumn = new DataColumn(Resources.Option);
            dataColumn.ReadOnly = true;
            _OptionsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("OptionName");
            _OptionsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(Resources.Value);
            _OptionsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(Resources.Required);
            dataColumn.ReadOnly = true;
            _OptionsTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// A null driver, from the prompt row or no selection, clears the grid. Otherwise the grid
        /// is rebuilt for the chosen driver and filled from values stored on the connection, so
        /// values typed in the grid but not stored there are lost.
        /// </summary>
        private void DatabaseCombo_SelectedIndexChanged(object sender,
          EventArgs e)
        {
            DataSourceDriver ds = GetSelectedDataSource();
            if (ds != null)
            {
                LoadOptionTable(ds.DriverOptions, ds.ConnectionStringOptions);
            }
            else
            {
                _OptionsTable.Clear();
            }
        }

        /// <summary>
        /// The connection being edited is reused only when it has an ID and its driver compares
        /// equal to the selected one; otherwise a temporary connection is built from the name box
        /// and the selected driver. On either path the current grid values replace the connection's
        /// options before the test, which on the reuse path changes the dialog's own connection
        /// object.
        /// </summary>
        private void TestButton_Click(object sender, EventArgs e) 
        {
            DataSourceConnection connection = null;

            if (_Connection != null
                && _Connection.ID != null
                && _Connection.DataSourceDriver.CompareTo(this.GetSelectedDataSource()) == 0)
            {
                connection = _Connection;
            }
            else
            {
                connection = new DataSourceConnection();
                connection.Name = NameBox.Text;
                connection.DataSourceDriver = GetSelectedDataSource();

                // No driver selected, or a driver without an ID, stops the test with an error, the
                // same check OkButton_Click makes.
                if (connection.DataSourceDriver == null
                        || (connection.DataSourceDriver != null
                        && connection.DataSourceDriver.ID == null))
                {
                    ShowError(Resources.NoDatabaseDriver);
                    return;
                }

            }

            connection.Options = GetOptions();

            TestConnection(connection);
        }

        /// <summary>
        /// Any exception from the model counts as a failure, and its message is appended to the
        /// failure text; nothing is thrown to the caller.
        /// </summary>
        private void TestConnection(DataSourceConnection newconn)
        {
            bool success = true;
            string msg = "";

            try
            {
                _Model.TestConnection(newconn);
            }
            catch (Exception se)
            {
                success = false;
                msg = se.Message;
            }

            if (success == true)
            {
                ShowInformation(Resources.ConnectionTestPassedMsg,
                    Resources.ConnectionTestPassed);
            }
            else
            {
                ShowExclamation(Resources.ConnectionTestFailedMsg + " " + msg,
                    Resources.ConnectionTestFailed);
            }

        }

        /// <summary>
        /// Takes one of two paths, depending on whether the connection has an ID. An existing
        /// connection is validated, given the name, driver and grid options, and updated through
        /// the model; for a new one, a separate object is built, validated, checked for duplicates
        /// and created. Each validation or model failure shows an error and returns, leaving the
        /// dialog open.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (_Connection.ID != null)
            {
                if (NameBox.Text.Trim() == string.Empty)
                {
                    ShowError(Resources.NoConnectionName);
                    return;
                }

                // connection exists - update                                         
                _Connection.Name = NameBox.Text;

                _Connection.DataSourceDriver = GetSelectedDataSource();
                if (_Connection.DataSourceDriver == null
                        || (_Connection.DataSourceDriver != null
                        && _Connection.DataSourceDriver.ID == null))
                {
                    ShowError(Resources.NoDatabaseDriver);
                    return;
                }

                _Connection.Options = GetOptions();

                try
                {
                    _Model.UpdateConnection(_Connection);
                }
                catch (Exception ex)
                {
                    ShowError(Resources.ErrorUpdatingConnection +
                        "\n" + ex.Message);
                    return;
                }

                this.DialogResult = DialogResult.OK;
            }
            else
            {                
                // connection does not exist - create                
                DataSourceConnection connection = new DataSourceConnection();
                // The placeholder from GetNewConnection is not used here; a new object carries the
                // name, driver and options to CreateConnection.
                connection.Name = NameBox.Text;

                // A name made only of whitespace counts as empty, but an accepted name is stored
                // untrimmed.
                if (NameBox.Text.Trim() == string.Empty)
                {
                    ShowError(Resources.NoConnectionName);
                    return;
                }

                connection.DataSourceDriver = GetSelectedDataSource();
                if (connection.DataSourceDriver == null
                        || (connection.DataSourceDriver != null
                        && connection.DataSourceDriver.ID == null))
                {
                    ShowError(Resources.NoDatabaseDriver);
                    return;
                }

                connection.Options = GetOptions();

                // Both checks must pass: the model's own existence test and a case-insensitive
                // match against the existing connection names.
                if (_Model.ConnectionExists(connection) == false &&
                    ConnectionNameExists(connection.Name) == false)
                {
                    try
                    {
                        _Model.CreateConnection(connection);
                    }
                    catch (Exception cex)
                    {
                        ShowError(cex.Message);
                        return;
                    }
                }
                else
                {
                    ShowError(Resources.ConnectionAlreadyExists);
                    return;
                }

                this.DialogResult = DialogResult.OK;
            }

            // Reached only after a successful update or create, because each failure returns
            // first.
            this.Close();
        }

        /// <summary>
        /// Produces one property per grid row, keyed by the hidden option name, including rows with
        /// empty values; the display and required columns are not copied.
        /// </summary>
        private DefinitionPropertyCollection GetOptions()
        {
            DefinitionPropertyCollection options = new DefinitionPropertyCollection();
            foreach (DataRow dr in _OptionsTable.Rows)
            {
                DefinitionProperty option = new DefinitionProperty();
                option.name = Convert.ToString(dr[1]);
                option.value = Convert.ToString(dr[2]);
                options.Add(option);
            }
            return options;
        }

        /// <summary>
        /// Maps the combo position back to the model's driver list. Example: with the prompt row
        /// present, index 0 becomes -1 and returns null, and index 3 returns AvailableDatabases[2];
        /// without it, index 3 returns AvailableDatabases[3]. A cleared selection of -1 also
        /// returns null.
        /// </summary>
        private DataSourceDriver GetSelectedDataSource()
        {
            DataSourceDriver ds = null;
            
            int index = DatabaseCombo.SelectedIndex;
            
            if (HasPromptValue())
            {
                index--;
            }

            if (index >= 0)
            {
                ds = _Model.AvailableDatabases[index];
            }

            return ds;
        }

        /// <summary>
        /// Five read-only columns; the combo displays Name and uses id as its value member.
        /// </summary>
        private void CreateDriversTable()
        {
            _DriversTable = new DataTable("DbDrivers");
            DataColumn dataColumn = new DataColumn("Name");
            dataColumn.ReadOnly = true;
            _DriversTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Vendor");
            dataColumn.ReadOnly = true;
            _DriversTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Version");
            dataColumn.ReadOnly = true;
            _DriversTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Class Name");
            dataColumn.ReadOnly = true;
            _DriversTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("id");
            dataColumn.ReadOnly = true;
            _DriversTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Error boxes share one title from resources, while the warning and information variants
        /// take their title from the caller.
        /// </summary>
        private void ShowError(string message)
        {
            MessageBox.Show(message, Resources.ErrorTitle,
                MessageButtons.OK, MessageIcon.Error);
        }

        private void ShowExclamation(string message, string title)
        {
            MessageBox.Show(message, title,
                MessageButtons.OK, MessageIcon.Warning);
        }

        private void ShowInformation(string message, string title)
        {
            MessageBox.Show(message, title,
                MessageButtons.OK, MessageIcon.Information);
        }

        /// <summary>
        /// The check reads the hidden key column and ignores case, so an option named password in
        /// any casing gets the shared masked editor on its Value cell; other rows keep the default
        /// editor.
        /// </summary>
        private void OptionsGrid_InitializeRow(Object sender, InitializeRowEventArgs e)
        {
            if (e.Row.Cells["OptionName"].Text.ToUpper() == "PASSWORD")
            {
                _PasswordEditor.PasswordChar = '*';
                e.Row.Cells[Resources.Value].EditorComponent = _PasswordEditor;
            }
        }

        /// <summary>
        /// Moves editing from the read-only columns to the Value cell of the newly active row, so
        /// typing goes straight into the value.
        /// </summary>
        private void OptionsGrid_AfterRowActivate(Object sender, EventArgs e)
        {
            if (OptionsGrid != null && OptionsGrid.ActiveRow != null)
            {
                OptionsGrid.ActiveCell = OptionsGrid.ActiveRow.Cells[Resources.Value];
            }
        }   

        /// <summary>
        /// Returns the position in AvailableDatabases of the first driver whose ID equals the given
        /// one by ordinal, case-sensitive string equality, or -1 when none matches.
        /// </summary>
        private int ResolveDriverIndex(string id)
        {
            int index = 0;
            foreach (DataSourceDriver ds in _Model.AvailableDatabases)
            {
                if (ds.ID == id)
                {
                    return index;
                }
                index++;
            }
            return -1;
        }        

        /// <summary>
        /// Recognises the prompt by the text in the first column of row 0, and expects the drivers
        /// table to hold at least one row.
        /// </summary>
        private bool HasPromptValue()
        {
            return (((string)_DriversTable.Rows[0][0]) == Resources.PleaseSelectDriver);
        }

        /// <summary>
        /// Compares case-insensitively by upper-casing both names, stops at the first match and
        /// returns false when the model has no connections.
        /// </summary>
        private bool ConnectionNameExists(string newConnectionName)
        {
            bool connectionNameExists = false;

            foreach (DataSourceConnection ds in _Model.Connections)
            {
                int areEqual = string.Compare(newConnectionName.ToUpper(), ds.Name.ToUpper());
                connectionNameExists = (areEqual == 0) ? true : false;
                if (connectionNameExists == true)
                {
                    break;
                }
            }

            return connectionNameExists;
        }
        private void SetConnectionNameReadOnly(bool isReadOnly)
        {
            NameBox.ReadOnly = isReadOnly;
        }
        #endregion Private Methods
        /// <summary>
        /// Logger used for debug tracing when the driver table is loaded.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(DBConnectionManagerDialog));
    }
}
