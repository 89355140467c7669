/*
 * Wraps the server's data source service for a management plug-in that lists, creates, updates,
 * deletes and tests database connections. OnInitialize gets the service from ServiceFacade and
 * loads the connection list, and every service-backed member expects that to have happened first.
 * A selection, set directly or by list index, drives DeleteConnection and the parameterless
 * TestConnection. Changes made through the service do not show in Connections until LoadData is
 * called again. OnTerminate drops the service, the list and the selection.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Elvizo.IXNEDEX.Common.Applications.Management.Properties;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.Security;
using Elvizo.IXNEDEX.SAL;
using Elvizo.IXNEDEX.SAL.DataTypes;
using Elvizo.IXNEDEX.SAL.Services;


namespace Elvizo.IXNEDEX.Common.Applications.Management.DBConnectionManager
{
    [ExcludeFromCodeCoverage]
    public class DBConnectionManager : BaseModel
    {
        #region Private Member Variables
        /// <summary>
        /// Null until OnInitialize runs and again after OnTerminate; the methods that call the
        /// service use it directly, so they need initialization first.
        /// </summary>
        private DataSourceService _Service;
        /// <summary>
        /// LoadData replaces the whole collection; create, update and delete calls leave it
        /// unchanged until the next LoadData.
        /// </summary>
        private DataSourceConnectionCollection _ConnectionList;
        private DataSourceConnection _SelectedConnection;
        #endregion

        #region

        /// <summary>
        /// Data Source Connections / Instances
        /// </summary>
        public DataSourceConnectionCollection Connections
        {
            get
            {
                return _ConnectionList;
            }
        }

        /// <summary>
        /// The setter accepts any connection, including one that is not in Connections.
        /// </summary>
        public DataSourceConnection SelectedConnection
        {
            get
            {
                return _SelectedConnection;
            }
            set
            {
                _SelectedConnection = value;
            }
        }

        /// <summary>
        /// Gives an empty string rather than null when nothing is selected.
        /// </summary>
        public string SelectedConnectionName
        {
            get
            {
                if (this.SelectedConnection == null)
                {
                    return string.Empty;
                }
                return this.SelectedConnection.Name;
            }
        }

        /// <summary>
        /// Asks the service for the driver list on every read; nothing is cached.
        /// </summary>
        public IList<DataSourceDriver> AvailableDatabases
        {
            get
            {
                return this.GetAvailableDatabases();
            }
        }

        #endregion

        #region Constructor
        public DBConnectionManager()
        {
            // Create, read, write and delete are both offered and granted; execution is neither
            // offered nor granted.
            this.Permission = new Permission()
            {
                Group = "Platform",
                DisplayName = "Jdbc Connection",
                CanCreate = true,
                CanRead = true,
                CanWrite = true,
                CanDelete = true,
                CanExecute = false,
                Create = true,
                Read = true,
                Write = true,
                Delete = true,
                Execute = false
            };
        }
        #endregion


        #region BaseModel Overrides

        /// <summary>
        /// A service that is already set is kept, so initializing again only reloads the list.
        /// </summary>
        protected override void OnInitialize()
        {
            if (_Service == null)
            {
                _Service = ServiceFacade.Instance.DataSourceService; ;
            }
            this.LoadData();

        }
        #endregion

        #region Public Interface


        public void LoadData()
        {
            this._ConnectionList = new DataSourceConnectionCollection();
            _ConnectionList = _Service.GetConnections();
        }

        public DataSourceConnection GetNewConnection()
        {
            return new DataSourceConnection()
            {
                Name = Resources.DefaultConnectionName,
                Options = new DefinitionPropertyCollection()
            };
        }

        public void CreateConnection(DataSourceConnection connection)
        {
            _Service.CreateConnection(connection);

        }

        public void UpdateConnection(DataSourceConnection connection)
        {
            _Service.UpdateConnection(connection);

        }

        /// <summary>
        /// Deletes on the server by the selected connection's name and does nothing without a
        /// selection. Neither the selection nor Connections is updated afterwards.
        /// </summary>
        public void DeleteConnection()
        {
            if (this._SelectedConnection == null)
            {
                return;
            }
            _Service.DeleteConnection(_SelectedConnection.Name);
        }

        /// <summary>
        /// Null input is ignored; otherwise the whole connection object goes to the service.
        /// </summary>
        public void TestConnection(DataSourceConnection connection)
        {

            if (connection == null)
            {
                return;
            }
            _Service.TestConnection(connection);
        }

        public void TestConnection()
        {
            if (this._SelectedConnection == null)
            {
                return;
            }
            _Service.TestConnection(_SelectedConnection);

        }


        /// <summary>
        /// An out-of-range index or a list that is not loaded leaves the current selection as it
        /// was. For example, with three connections, index 2 selects the last one and index 3
        /// changes nothing. A null entry at a valid index is also skipped.
        /// </summary>
        public void SetSelectedConnection(int index)
        {
            if (_ConnectionList == null)
            {
                return;
            }
            if (index < 0 || index >= _ConnectionList.Count)
            {
                return;
            }
            DataSourceConnection con = _ConnectionList[index];
            if (con != null)
            {
                _SelectedConnection = con;
            }


        }

        public void ClearSelectedConnection()
        {
            _SelectedConnection = null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Has no access modifier, so it is private; it backs AvailableDatabases.
        /// </summary>
        IList<DataSourceDriver> GetAvailableDatabases()
        {

            return _Service.GetDataSourceDrivers();

        }

        /// <summary>
        /// Checks the server by name rather than the local Connections list, so it also sees
        /// connections created since the last LoadData; connection must not be null.
        /// </summary>
        public bool ConnectionExists(DataSourceConnection connection)
        {
            bool exists = false;
            if (_Service.GetConnectionByName(connection.Name) != null)
            {
                exists = true;
            }
            return exists;
        }

        #endregion


        #region IPlugIn Members

        /// <summary>
        /// After this the manager needs OnInitialize again before any service call.
        /// </summary>
        protected override void OnTerminate()
        {
            base.OnTerminate();

            _Service = null;

            if (_ConnectionList != null)
            {
                _ConnectionList.Clear();
            }
            _ConnectionList = null;
            _SelectedConnection = null;

        }

        /// <summary>
        /// Returns a fresh manager with only the permission set; no service, list or selection is
        /// carried over.
        /// </summary>
        public override object Clone()
        {
            return new DBConnectionManager();
        }
        #endregion
    }
}
