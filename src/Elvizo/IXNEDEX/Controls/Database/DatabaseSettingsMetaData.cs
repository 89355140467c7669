using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using DataRow = System.Data.DataRow;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource;
using Elvizo.IXNEDEX.Controls;
using Elvizo.IXNEDEX.Controls.Database;
using Elvizo.IXNEDEX.Controls.Database.Properties;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;
namespace Elvizo.IXNEDEX.Controls.Database
{
	/// <summary>
	/// This MetaData class is responsible for storing any objects or classes that the DatabaseSettingsControl needs.
	/// The reason for this class is simply to break apart the functions of the controls from the meta data itself (data control separation).
	/// </summary>
	public class DatabaseSettingsMetaData
	{
		#region Properties

		#region Public Properties
		/// <summary>
		/// Store the current context
		/// </summary>
		public IPlugInContext Context
		{
			get;
			set;
		}

		/// <summary>
		/// The jdbc data source meta data
		/// </summary>
		public JdbcDataSourceReaderConfiguration Metadata
		{
			get { return metadata; }
			set { metadata = value; }
		}


		/// <summary>
		/// Holds a list of all data sources within this current environment.
		/// </summary>
		public List<string> GetConnectionNames
		{
			get
			{
				// The service is looked up from Context on first use; with no Context an empty
				// list is returned, not null.
				this.InitializeDataSourceService();

				if (dataSourceService == null)
				{
					return new List<string>();
				}
				return dataSourceService.GetConnectionNames();
			}
		}

		public string SelectedConnectionName
		{
			get;
			set;
		}

		/// <summary>
		/// The selected table
		/// </summary>
		public DataSourceEntity SelectedDatabase
		{
			get { return selectedDataBase; }
		}

		public string SelectedItem
		{
			get { return selectedItem; }
			set { selectedItem = value; }
		}

		/// <summary>
		/// Determines if the user wants to create this table.
		/// </summary>
		public bool CreateTable
		{
			get { return createTable; }
			set { createTable = value; }
		}

		/// <summary>
		/// Determines if we want to truncate the table before doing any other action.
		/// </summary>
		public bool TruncateTable
		{
			get { return this.truncateTable; }
			set { this.truncateTable = value; }
		}

		/// <summary>
		/// Determines if we want to drop the table before doing any other action.
		/// </summary>
		public bool DropTable
		{
			get { return this.dropTable; }
			set { this.dropTable = value; }
		}

		/// <summary>
		/// Determines what kind of item is selected (query or name).
		/// </summary>
		public int SelectedItemType
		{
			get { return selectedItemType; }
			set { selectedItemType = value; }
		}

		public string WhereClause
		{
			get { return whereClause; }
			set { whereClause = value; }
		}

		public DataTable FieldTable
		{
			get { return fieldTable; }
		}

		public StringCollection SupportedTypes
		{
			set { supportedTypes = value; }
		}

		#endregion

		#region Private Properties

		//Either the query or Name
		private int selectedItemType = -1;
		private string whereClause = string.Empty;


		#endregion

		#endregion

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public DatabaseSettingsMetaData()
		{
			this.CreateFieldTable();
		}

		#endregion

		#region Public Methods
		public virtual void Clear()
		{
			// Clear resets the selection and where clause but leaves the connection name, table
			// options and field grid as they are.
			selectedDataBase = null;
			selectedItem = null;
			selectedItemType = -1;
			whereClause = "";
		}


		#endregion

		#region Protected Methods
		protected void InitializeDataSourceService()
		{
			if (this.dataSourceService == null && this.Context != null)
			{
				this.dataSourceService = this.Context.GetInterface<IDataSourceService>();
			}
		}

		protected virtual void CreateFieldTable()
		{
			this.fieldTable = new DataTable("Fields");
			// The database name and type columns are read-only so the grid only lets the user edit
			// the output name and the include flag.
			DataColumn databaseFields = new DataColumn(DatabaseSettingsControl.FieldsColumn.DATABASE_FIELDS);
			databaseFields.ReadOnly = true;
			this.fieldTable.Columns.Add(databaseFields);

			DataColumn stageFields = new DataColumn(DatabaseSettingsControl.FieldsColumn.STAGE_FIELDS);
			this.fieldTable.Columns.Add(stageFields);

			DataColumn type = new DataColumn(DatabaseSettingsControl.FieldsColumn.TYPE);
			type.ReadOnly = true;
			this.fieldTable.Columns.Add(type);

			DataColumn include = new DataColumn(DatabaseSettingsControl.FieldsColumn.INCLUDE);
			// The include column is typed bool so the grid can show it as a checkbox.
			include.DataType = typeof(bool);
			this.fieldTable.Columns.Add(include);

			this.fieldTable.Columns.Add(new DataColumn("primaryKey"));
			this.fieldTable.Columns.Add(new DataColumn("supported"));
			this.fieldTable.Columns.Add(new DataColumn("width"));
		}

		public virtual void LoadData(JdbcDataSourceReaderConfiguration metadataRef)
		{
			// The reference is kept, not copied, so the later SaveData writes into the same
			// configuration object the caller passed in.
			this.metadata = metadataRef;

			this.selectedItem = metadata.DatabaseEntity;
			this.selectedItemType = metadata.DatabaseEntityType;

			this.whereClause = metadata.WhereClause;

			this.SelectedConnectionName = metadata.DataSourceConnectionName;

			// The entity is loaded only after the connection name and selected item are set,
			// because LoadDatabase needs both to be non-null.
			this.LoadDatabase();
		}

		public virtual JdbcDataSourceReaderConfiguration SaveData()
		{
			// Saving before any LoadData starts from a fresh configuration, so SaveData always
			// returns a non-null object.
			if (metadata == null)
			{
				metadata = new JdbcDataSourceReaderConfiguration();
			}
			metadata.DatabaseEntity = selectedItem;
			metadata.DatabaseEntityType = selectedItemType;

			metadata.DataSourceConnectionName = SelectedConnectionName;

			metadata.WhereClause = whereClause;

			// Fields are rebuilt from the grid on each save, replacing whatever list the
			// configuration held before.
			metadata.Fields = this.GetMetaFields();

			return metadata;
		}

		public virtual void LoadDatabase()
		{
            // With no connection or no selected item nothing is fetched, and the field grid keeps
            // its current rows.
            if (SelectedConnectionName != null && selectedItem != null)
            {
                try
                {
                    this.InitializeDataSourceService();

                    // InitializeDataSourceService leaves the service null when Context is null, so
                    // this call can throw; the catch below logs the failure and clears
                    // selectedDataBase and the grid.
                    this.selectedDataBase = dataSourceService.GetEntityMetaData(this.SelectedConnectionName, this.selectedItem);
                }
                catch (Exception ex)
                {
                    if (PlugInLog == null)
                    {
                        // The log is fetched lazily and cached, so it is looked up only on the
                        // first failure; Context must be set by then.
                        PlugInLog = this.Context.GetInterface<IPlugInLog>();
                    }
                    PlugInLog.Error(string.Format(Elvizo.IXNEDEX.Controls.Database.Properties.Resources.MetaDataGetErrorMsg, selectedItem), ex);
                    this.selectedDataBase = null;
                    this.fieldTable.Clear();
                }

                // On a failed lookup selectedDataBase is cleared along with the grid, so no
                // fields from the previous entity are kept.
                if (selectedDataBase != null)
                {
                    this.UpdateFieldTable();
                }
            }

		}

		protected virtual void UpdateFieldTable()
		{
			// Clear removes the rows but keeps the columns built in CreateFieldTable, so each
			// reload starts from an empty grid with the same layout.
			this.fieldTable.Clear();
			foreach (JdbcField field in this.SelectedDatabase.Fields)
			{
				// A saved field wins over the server's default name, so an output name the user
				// changed survives a reload of the entity.
				JdbcField metaField = this.FindMetaField(field.JdbcName);

				//We need to find out if the field already exists in the table first. If it already exists then we need to use the original fields name.

				DataRow row = this.fieldTable.NewRow();
				row[DatabaseSettingsControl.FieldsColumn.DATABASE_FIELDS] = field.JdbcName;
				row[DatabaseSettingsControl.FieldsColumn.STAGE_FIELDS] = metaField == null ? field.Name : metaField.Name;
				// Only fields already present in the saved configuration start checked; new server
				// fields come in unchecked until the user includes them.
				row[DatabaseSettingsControl.FieldsColumn.INCLUDE] = metaField == null ? false : true;
				row["primaryKey"] = field.PrimaryKey;
				row["supported"] = field.Supported;
				row["width"] = field.Width;
				row[DatabaseSettingsControl.FieldsColumn.TYPE] = field.Type;

				this.fieldTable.Rows.Add(row);
			}
		}

		protected JdbcField FindMetaField(string jdbcName)
		{
			JdbcField SelectedField = null;

			// With no saved configuration every field counts as new, and the method returns null.
			if (metadata != null)
			{
				foreach (JdbcField f in this.metadata.Fields)
				{
					//if we do not have a selected field, and the jdbcName matches the current field then choose this selected field.
					if (f.JdbcName.ToLower() == jdbcName.ToLower())
					{
						SelectedField = f;
						break;
					}
				}
			}
			return SelectedField;
		}

		protected virtual Field[] GetMetaFields()
		{
			List<Field> fields = new List<Field>();
			foreach (DataRow row in this.fieldTable.Rows)
			{
				// Only included rows are written back, so an unchecked field drops out of the
				// saved configuration and shows as new on the next load.
				bool inc = Convert.ToBoolean(row[DatabaseSettingsControl.FieldsColumn.INCLUDE]);
				if (inc)
				{
					JdbcField jf = new JdbcField();
					jf.Name = row[DatabaseSettingsControl.FieldsColumn.STAGE_FIELDS] as string;
					jf.JdbcName = row[DatabaseSettingsControl.FieldsColumn.DATABASE_FIELDS] as string;
					// These columns were created untyped, so their values are converted back from
					// what UpdateFieldTable stored; Convert.ToInt32 throws if width holds text
					// that is not a number.
					jf.PrimaryKey = Convert.ToBoolean(row["primaryKey"]);
					jf.Supported = Convert.ToBoolean(row["supported"]);
					jf.Width = Convert.ToInt32(row["width"]);
					jf.Type = row[DatabaseSettingsControl.FieldsColumn.TYPE] as string;

					// This column is not created here, so a derived field table may or may not add
					// it; ParentName is set only when the column exists.
					if (row.Table.Columns.Contains(Elvizo.IXNEDEX.Controls.Database.Properties.Resources.DatabaseFieldParent))
					{
						jf.ParentName = row[Elvizo.IXNEDEX.Controls.Database.Properties.Resources.DatabaseFieldParent] as string;
					}

					fields.Add(jf);
				}
			}

			return fields.ToArray();
		}





		#endregion

		#region Fields

        /// <summary>
		/// The selected metadata that has been generated from the configuration file. This may be null if the user has not yet saved this config.
		/// </summary>
		private JdbcDataSourceReaderConfiguration metadata;

		/// <summary>
		/// The name of the selected table or the query.
		/// </summary>
		private string selectedItem;

		/// <summary>
		/// This is the data source service in ESD.
		/// </summary>
		protected IDataSourceService dataSourceService;

		/// <summary>
		/// This is the actual Database Table choosen. From a combo box or by a query.
		/// </summary>
		private DataSourceEntity selectedDataBase;

		/// <summary>
		/// A Data Table that contains a list of all the fields, we store all the options here from the FieldTable.
		/// This is what our Data Sources Controler uses to store the field data's into. It also puts in all the default checkbox data, etc.
		/// </summary>
		protected DataTable fieldTable;

		/// <summary>
		/// This is a list of supported types that the Data Source can use.
		/// </summary>
		protected StringCollection supportedTypes;

		/// <summary>
		/// Determine if we should create this table
		/// </summary>
		private bool createTable;

		/// <summary>
		/// Determine to Truncate this table first before doing anything else.
		/// </summary>
		private bool truncateTable;

		/// <summary>
		/// Drop this table first before doing anything else.
		/// </summary>
		private bool dropTable;

		private IPlugInLog PlugInLog;

		#endregion

		private const string dfOptionsStartSequence = "#{";

	}
}
