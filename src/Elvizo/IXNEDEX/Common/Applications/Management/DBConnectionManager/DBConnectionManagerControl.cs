/*
 * A WinForms control that lists database connections and raises events when its New, Delete, Edit
 * and Test buttons are clicked, leaving the actual work to the host. The host assigns DataSource,
 * then calls RefreshData with a DBConnectionManager. RefreshData binds the list and keeps the
 * manager, which is then asked for per-connection permissions to enable or disable the buttons. A
 * selection change re-evaluates the buttons and raises SelectConnection. The title's help button
 * is hidden when a Form is found within three parent levels.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elvizo.IXNEDEX.Controls;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Button = System.Windows.Forms.Button;
using Elvizo.IXNEDEX.SAL.DataTypes;

namespace Elvizo.IXNEDEX.Common.Applications.Management.DBConnectionManager
{
	public class DBConnectionManagerControl : Elvizo.IXNEDEX.Controls.UserControl, IHelpTopic
    {
		public event EventHandler ContentChanged;
        public event EventHandler NewConnection;
        public event EventHandler DeleteConnection;
        public event EventHandler EditConnection;
        public event EventHandler TestConnection;
        public event EventHandler SelectConnection;

        private Button NewButton;
        private Button DeleteButton;
        private Button EditButton;
        private Button TestButton;
        private TitleLabel titleLabel1;
        private ListBox ConnectionGrid;
        private TableLayoutPanel tableLayoutPanel1;
        DataSourceConnectionCollection dataSource;
        /// <summary>
        /// Set only by RefreshData; EnableButtons and the double-click handler call it, so
        /// RefreshData must run before the user can select or double-click an item.
        /// </summary>
        DBConnectionManager Model;

        public DataSourceConnectionCollection DataSource
        {
            get { return dataSource; }
            set { dataSource = value; }
        }

        /// <summary>
        /// Returns -1 when nothing is selected; otherwise it returns the list box's SelectedIndex.
        /// </summary>
        public int SelectedRowIndex
        {
            get
            {
                int returnIndex = -1;
                if (ConnectionGrid.SelectedItems != null && ConnectionGrid.SelectedItems.Count > 0)
                {
                    returnIndex = ConnectionGrid.SelectedIndex;
                }
                return returnIndex;
            }
        }

		public DBConnectionManagerControl()
        {
			this.InitializeComponent();
		}

		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBConnectionManagerControl));
            this.TestButton = new System.Windows.Forms.Button();
            this.EditButton = new System.Windows.Forms.Button();
            this.DeleteButton = new System.Windows.Forms.Button();
            this.NewButton = new System.Windows.Forms.Button();
            this.titleLabel1 = new Elvizo.IXNEDEX.Controls.TitleLabel();
            this.ConnectionGrid = new System.Windows.Forms.ListBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // TestButton
            // 
            resources.ApplyResources(this.TestButton, "TestButton");
            this.TestButton.MinimumSize = new System.Drawing.Size(75, 23);
            this.TestButton.Name = "TestButton";
            this.TestButton.Click += new System.EventHandler(this.TestButton_Click);
            // 
            // EditButton
            // 
            resources.ApplyResources(this.EditButton, "EditButton");
            this.EditButton.MinimumSize = new System.Drawing.Size(75, 23);
            this.EditButton.Name = "EditButton";
            this.EditButton.Click += new System.EventHandler(this.EditButton_Click);
            // 
            // DeleteButton
            // 
            resources.ApplyResources(this.DeleteButton, "DeleteButton");
            this.DeleteButton.MinimumSize = new System.Drawing.Size(75, 23);
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
            // 
            // NewButton
            // 
            resources.ApplyResources(this.NewButton, "NewButton");
            this.NewButton.MinimumSize = new System.Drawing.Size(75, 23);
            this.NewButton.Name = "NewButton";
            this.NewButton.Click += new System.EventHandler(this.NewButton_Click);
            // 
            // titleLabel1
            // 
            resources.ApplyResources(this.titleLabel1, "titleLabel1");
            this.tableLayoutPanel1.SetColumnSpan(this.titleLabel1, 3);
            this.titleLabel1.MinimumSize = new System.Drawing.Size(375, 30);
            this.titleLabel1.Name = "titleLabel1";
            this.titleLabel1.ShowHelpButton = true;
            // 
            // ConnectionGrid
            // 
            this.ConnectionGrid.FormattingEnabled = true;
            resources.ApplyResources(this.ConnectionGrid, "ConnectionGrid");
            this.ConnectionGrid.Name = "ConnectionGrid";
            this.tableLayoutPanel1.SetRowSpan(this.ConnectionGrid, 4);
            this.ConnectionGrid.SelectedIndexChanged += new System.EventHandler(this.ConnectionGrid_AfterSelectChange);
            this.ConnectionGrid.DoubleClick += new System.EventHandler(this.ConnectionGrid_DoubleClick);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.TestButton, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.ConnectionGrid, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.NewButton, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.DeleteButton, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.titleLabel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.EditButton, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // DBConnectionManagerControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "DBConnectionManagerControl";
            this.ParentChanged += new System.EventHandler(this.DBConnectionManagerControl_ParentChanged);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        /// <summary>
        /// Detaches the handlers attached in InitializeComponent. Removal with a new delegate works
        /// because delegates compare equal by target and method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                TestButton.Click -= new EventHandler(TestButton_Click);
                EditButton.Click -= new EventHandler(EditButton_Click);
                DeleteButton.Click -= new EventHandler(DeleteButton_Click);
                NewButton.Click -= new EventHandler(NewButton_Click);
                ConnectionGrid.DoubleClick -= new EventHandler(ConnectionGrid_DoubleClick);
                ConnectionGrid.SelectedIndexChanged -= new EventHandler(ConnectionGrid_AfterSelectChange);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Public so the host can raise ContentChanged; with no subscribers it does nothing.
        /// </summary>
        public void OnContentChanged()
        {
            if (ContentChanged != null)
                ContentChanged(this, EventArgs.Empty);
        }

        void NewButton_Click(object sender, EventArgs e)
        {
            if (NewConnection != null)
                NewConnection(this, EventArgs.Empty);
        }

        void DeleteButton_Click(object sender, EventArgs e)
        {
            if (DeleteConnection != null)
                DeleteConnection(this, EventArgs.Empty);
        }

        void EditButton_Click(object sender, EventArgs e)
        {
            if (EditConnection != null)
                EditConnection(this, EventArgs.Empty);
        }

        void TestButton_Click(object sender, EventArgs e)
        {
            if(TestConnection != null)
                TestConnection(this, EventArgs.Empty);
        }

        void ConnectionGrid_AfterSelectChange(object sender, EventArgs e)
        {
            // Button state is refreshed before subscribers are notified, so a SelectConnection
            // handler already sees the updated buttons.
            this.EnableButtons();
            if (SelectConnection != null)
                SelectConnection(this, EventArgs.Empty);
        }

        public void RefreshData(DBConnectionManager model)
        {
            // save the model for later
            this.Model = model;
            // With a null DataSource the list keeps its current binding, but the button state is
            // still recomputed from the new model.
            if (this.dataSource != null)
                this.ConnectionGrid.DataSource = this.dataSource;

            this.EnableButtons();
        }

        void ConnectionGrid_DoubleClick(object sender, EventArgs e)
        {
            bool itemSelected = (ConnectionGrid.SelectedItems.Count > 0);
            // Permissions are looked up by the item's ToString text; with no selection an empty
            // name is used, though itemSelected is already false then.
            string connectionName = ConnectionGrid.SelectedItem != null ? ConnectionGrid.SelectedItem.ToString() : string.Empty;

            // Double-click edits only with write permission, matching the Edit button's rule, so a
            // read-only user can't edit by double-clicking.
            if (itemSelected && Model.HasWritePermission(connectionName) && this.EditConnection != null)
            {
                this.EditConnection(this, EventArgs.Empty);
            }
        }

        private void DBConnectionManagerControl_ParentChanged(object sender, EventArgs e)
        {
            // Runs on every reparent, so moving the control between a dialog and another container
            // toggles the help button.
            titleLabel1.ShowHelpButton = !InDialog();
        }

        /// <summary>
        /// Determine if the UI is connected to a dialog.
        /// </summary>
        private bool InDialog()
        {
            // Looks at most three ancestors up; a Form found only at the fourth level or higher
            // gives false.
            if (this.Parent == null) return false;
            if (Parent is System.Windows.Forms.Form) return true;
            if (Parent.Parent == null) return false;
            if (Parent.Parent is System.Windows.Forms.Form) return true;
            if (Parent.Parent.Parent == null) return false;
            if (Parent.Parent.Parent is System.Windows.Forms.Form) return true;

            return false;
        }

        private void EnableButtons()
        {
            bool itemSelected = (ConnectionGrid.SelectedItems.Count > 0);
            string connectionName = ConnectionGrid.SelectedItem != null ? ConnectionGrid.SelectedItem.ToString() : string.Empty;

            // For example, with an item selected and only read permission, Test is enabled while
            // Edit and Delete stay disabled. New depends only on create permission, not on the
            // selection.
            EditButton.Enabled = itemSelected && Model.HasWritePermission(connectionName);
            DeleteButton.Enabled = itemSelected && Model.HasDeletePermission(connectionName);
            NewButton.Enabled = Model.HasCreatePermission();
            TestButton.Enabled = itemSelected && Model.HasReadPermission(connectionName);
        }

		#region IHelpTopic Members

		public string Topic 
        {
			get 
            {
				return Management.DBConnectionHelpTopic;
			}
		}

		#endregion
	}
}
