using System;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.CM;
using Elvizo.IXNEDEX.Utilities;
using MessageButtons = Elvizo.IXNEDEX.CM.MessageButtons;
using MessageIcon = Elvizo.IXNEDEX.CM.MessageIcon;
using MessageResult = Elvizo.IXNEDEX.CM.MessageResult;

namespace Elvizo.IXNEDEX.Common.Applications.Management.DBConnectionManager
{
    public class DBConnectionManagerView : BaseView
    {
        #region Private Members

        /// <summary>
        /// Store reference to view's custom control
        /// </summary>
        private DBConnectionManagerControl _Control = null;

        /// <summary>
        /// Store reference to model
        /// </summary>
        private Elvizo.IXNEDEX.Common.Applications.Management.DBConnectionManager.DBConnectionManager _Model = null;

        #endregion Private Members

        #region Constructors

        public DBConnectionManagerView() 
        {
            _Control = new DBConnectionManagerControl();

            // Content changes from the control are routed to the base view's handler.
            _Control.ContentChanged += new EventHandler(OnContentChanged);
            // Handlers are wired here but use _Model, which is only set in OnLoadFromModel.
            RegisterEvents(_Control);
        }

        #endregion Constructors

        #region Base Overrides

        /// <summary>
        /// Require the overriding of Control and return the controls of the view
        /// </summary>
        public override System.Windows.Forms.Control Control
        {
            get { return _Control; }
        }

        /// <summary>
        /// Register control's event handlers
        /// </summary>
        /// <param name="control"></param>
        private void RegisterEvents(DBConnectionManagerControl control)
        {
            control.NewConnection += new EventHandler(control_NewConnection);
            control.EditConnection += new EventHandler(control_EditConnection);
            control.DeleteConnection += new EventHandler(control_DeleteConnection);
            control.TestConnection += new EventHandler(control_TestConnection);
            control.SelectConnection += new System.EventHandler(control_SelectConnection);
        }

        /// <summary>
        /// Call the empty database connection dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void control_NewConnection(object sender, EventArgs e)
        {
            System.Windows.Forms.DialogResult result;

            // Clears any previous selection so the dialog opens empty for a new connection instead
            // of editing the last selected one.
            _Model.ClearSelectedConnection();

            result = ShowEditor();
            // The list is reloaded only on OK; a cancelled dialog leaves the grid as it was.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                _Model.LoadData();
                RefreshControl();
            }
        }

        /// <summary>
        /// Call the edit database connection dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void control_EditConnection(object sender, EventArgs e)
        {
            System.Windows.Forms.DialogResult result;

            SetSelectedConnection();
            if (_Model.SelectedConnection == null)
            {
                CM.MessageBox.Show(Properties.Resources.NoConnectionSelectedToEdit, Properties.Resources.NoConnectionSelectedCaption, MessageButtons.OK, MessageIcon.Warning);

                return;
            }

            result = ShowEditor();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                _Model.LoadData();
                RefreshControl();
            }
        }

        /// <summary>
        /// Call the delete database connection dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void control_DeleteConnection(object sender, EventArgs e)
        {
            MessageResult result;

            SetSelectedConnection();
            if (_Model.SelectedConnection == null)
            {
                CM.MessageBox.Show(Properties.Resources.NoConnectionSelectedToDelete, Properties.Resources.NoConnectionSelectedCaption, MessageButtons.OK, MessageIcon.Warning);

                return;
            }

            result = CM.MessageBox.Show(Properties.Resources.ConfirmDeleteMsg, Properties.Resources.ConfirmDeleteCaption, MessageButtons.YesNo, MessageIcon.Question);
            if (result == MessageResult.Yes)
            {
                // Delete first, then reload and rebind, so the grid never shows the removed row.
                _Model.DeleteConnection();
                _Model.LoadData();
                RefreshControl();
            }
        }

        /// <summary>
        /// Call the test database connection function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void control_TestConnection(object sender, EventArgs e)
        {
            bool passed = true;
            string errorMsg = "";

            SetSelectedConnection();
            if (_Model.SelectedConnection == null)
            {
                CM.MessageBox.Show(Properties.Resources.NoConnectionSelectedToTest, Properties.Resources.NoConnectionSelectedCaption, MessageButtons.OK, MessageIcon.Warning);

                return;
            }

            // Any exception from the test counts as a failure; its message is appended to the
            // failure text instead of propagating.
            try
            {
                _Model.TestConnection();
            }
            catch (System.Exception ex)
            {
                passed = false;
                errorMsg = ex.Message;
            }

            if (passed)
            {
                CM.MessageBox.Show(Properties.Resources.ConnectionTestPassedMsg, Properties.Resources.ConnectionTestPassed, MessageButtons.OK, MessageIcon.Information);
            }
            else
            {
                CM.MessageBox.Show(Properties.Resources.ConnectionTestFailedMsg + " " + errorMsg, Properties.Resources.ConnectionTestFailed, MessageButtons.OK, MessageIcon.Error);
            }
        }

        /// <summary>
        /// Set the selected database connection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void control_SelectConnection(object sender, System.EventArgs e)
        {
            SetSelectedConnection();
        }
        #endregion Base Overrides

        #region Private helpers

        /// <summary>
        /// Set the selected database connection
        /// </summary>
        private void SetSelectedConnection()
        {
            // Determine which connection setting is selected
            int selectedRow = _Control.SelectedRowIndex;

            // A row index of -1 means no row is selected; clearing the model's selection then
            // stops an earlier selection being edited, deleted or tested.
            if (selectedRow > -1)
            {
                _Model.SetSelectedConnection(selectedRow);
            }
            else
            {
                _Model.SelectedConnection = null;
            }
        }

        /// <summary>
        /// Show the edit dialog
        /// </summary>
        /// <returns></returns>
        private System.Windows.Forms.DialogResult ShowEditor()
        {
            DBConnectionManagerDialog editor;
            System.Windows.Forms.DialogResult result;

            editor = new DBConnectionManagerDialog(_Model);
            editor.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            // Passing the control as owner keeps the dialog modal to this page and lets
            // CenterParent center it over the page.
            result = editor.ShowDialog(_Control);
            // Forms shown with ShowDialog are not disposed when closed, so the dialog is released
            // here after its result is read.
            editor.Dispose();

            return result;
        }

        #endregion Private helpers

        #region IView Override

        /// <summary>
        /// Get the help topic file name
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                return "Connections.html";
            }
        }

        /// <summary>
        /// Read-only state change
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event's parameters</param>
        protected override void OnReadOnlyChanged(object sender, System.EventArgs e)
        {
            // if the sender can be converted 
            IViewState tabControl = sender as IViewState;

            // and the conversion was successful
            if (tabControl != null)
            {
                // then we can enable, or disable the tab control
                _Control.Enabled = !tabControl.IsReadOnly;
            }
        }

        /// <summary>
        /// Active state change
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event's parameters</param>
        protected override void OnActiveChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Handle load from model
        /// </summary>
        protected override void OnLoadFromModel()
        {
            // _Model stays null until this runs, so any button handler fired earlier would throw;
            // "as" also yields null if Model is not a DBConnectionManager.
            _Model = Model as DBConnectionManager;

            RefreshControl();
        }

        /// <summary>
        /// Store to the model
        /// </summary>
        protected override void OnStoreToModel()
        {
        }

        /// <summary>
        /// Handle Dispose
        /// </summary>
        protected override void OnDispose()
        {
            // A new delegate built from the same method and target compares equal, so these lines
            // remove the handlers added in the constructor and RegisterEvents.
            _Control.ContentChanged -= new EventHandler(OnContentChanged);
            _Control.NewConnection -= new EventHandler(control_NewConnection);
            _Control.EditConnection -= new EventHandler(control_EditConnection);
            _Control.DeleteConnection -= new EventHandler(control_DeleteConnection);
            _Control.TestConnection -= new EventHandler(control_TestConnection);
            _Control.SelectConnection -= new System.EventHandler(control_SelectConnection);

            // Clearing the references stops the disposed view from holding the control and model.
            _Control = null;
            _Model = null;
        }

        /// <summary>
        /// Reset the datasource object and refresh the grid
        /// </summary>
        private void RefreshControl()
        {
            // The data source is set again before RefreshData so the grid binds to the freshly
            // loaded connection list.
            _Control.DataSource = _Model.Connections;
            _Control.RefreshData(_Model);
        }

        #endregion IView Override
    }
}
