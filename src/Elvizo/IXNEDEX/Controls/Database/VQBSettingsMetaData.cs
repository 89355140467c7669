/*
 * Keeps the model for the visual query builder's database settings, adding an SQL statement and a
 * bypass flag to DatabaseSettingsMetaData. LoadData copies selection, where clause, connection and
 * SQL from a JdbcDataSourceReaderConfiguration, and SaveData writes the SQL back around the base
 * save. CreateFieldTable builds the field grid's table with an extra leading table-name column.
 * UpdateFieldTable fills that table from the selected database's fields that have a matching
 * metadata field. LoadDatabase(string) fetches entity metadata for the selected connection through
 * the data source service and shows an error on failure.
 */
using System;
using System.Data;
using DataRow = System.Data.DataRow;
using System.Linq;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;
using System.Windows.Forms;
using System.Xml.XPath;

namespace Elvizo.IXNEDEX.Controls.Database
{
    public class VQBSettingsMetaData : DatabaseSettingsMetaData
    {
        /// <summary>
        /// Construtor
        /// </summary>
        public VQBSettingsMetaData()
            : base()
        {
        }

        //QMW3.2 Merge - AQB
        private bool byPassVQB = false;

        /// <summary>
        /// SQL Statement
        /// </summary>
        private string sqlStatement = string.Empty;

        /// <summary>
        /// Gets or sets SQLStatement
        /// </summary>
        public string SQLStatement
        {
            get { return this.sqlStatement; }
            set { this.sqlStatement = value; }
        }

        /// <summary>
        /// Gets or sets ByPassVQB
        /// QMW3.2 Merge - AQB
        /// </summary>
        public bool ByPassVQB
        {
            // LoadData and SaveData here neither read nor write this flag, and Clear does not
            // reset it.
            get { return this.byPassVQB; }
            set { this.byPassVQB = value; }
        }

        /// <summary>
        /// Clear
        /// </summary>
        public override void Clear()
        {
            // Resets only the SQL text here; the other state is left to base.Clear.
            this.sqlStatement = "";
            base.Clear();
        }

        /// <summary>
        /// Load infor from DataSourceReaderConfiguration
        /// </summary>
        /// <param name="metadataRef">DataSourceReaderConfiguration</param>
        public override void LoadData(JdbcDataSourceReaderConfiguration metadataRef)
        {
            // The base LoadData is not called, so every value is copied here. A null metadataRef
            // throws on the next line.
            this.Metadata = metadataRef;
            this.SelectedItem = this.Metadata.DatabaseEntity;
            this.SelectedItemType = this.Metadata.DatabaseEntityType;
            this.WhereClause = this.Metadata.WhereClause;
            this.SelectedConnectionName = this.Metadata.DataSourceConnectionName;
            // Writes the field directly, which has the same effect as the SQLStatement setter.
            this.sqlStatement = this.Metadata.SQLStatement;
        }

        /// <summary>
        /// Save data to DataSourceReaderConfiguration
        /// QMW3.2 Merge - Return the DataSourceReaderConfiguration
        /// </summary>
        /// <returns>DataSourceReaderConfiguration</returns>
        public override JdbcDataSourceReaderConfiguration SaveData()
        {
            if (this.Metadata != null)
            {
                // The SQL is written before base.SaveData so the base save sees the current
                // statement.
                this.Metadata.SQLStatement = this.sqlStatement;
            }
            base.SaveData();
            
            //Recover the SqlText when using Schema configuration (Table/View sheet is not loaded)
            if (string.IsNullOrEmpty(this.Metadata.SQLStatement))
            {
                // If the statement is empty after the base save, it is restored from the field.
                // For example, with a stored statement of "SELECT a FROM t" and an empty value
                // after base.SaveData, the metadata ends up with "SELECT a FROM t".
                this.Metadata.SQLStatement = this.sqlStatement;
            }

            //QMW3.2 Merge - Save() doesnt return anything in base class destinationControl
            return Metadata;
        }

        /// <summary>
        /// For VQB object need metadata information to display map info
        /// </summary>
        /// <param name="strDBName">DBName</param>
        /// <returns>DataSourceEntity</returns>
        public DataSourceEntity LoadDatabase(string strDBName)
        {
            // Returns null when the connection name or strDBName is null, or when the service call
            // throws. In the throwing case, an error naming strDBName is also shown.
            DataSourceEntity dataSourceEntity = null;
            if (this.SelectedConnectionName != null && strDBName != null)
            {
                try
                {
                    // The service is initialized before dataSourceService is used on the next
                    // line.
                    InitializeDataSourceService();
                    dataSourceEntity = this.dataSourceService.GetEntityMetaData(this.SelectedConnectionName, strDBName);
                }
                catch (Exception)
                {
                    Elvizo.IXNEDEX.CM.MessageBox.ShowError(string.Format(Properties.Resources.MetaDataGetErrorMsg, strDBName));
                }
            }
            return dataSourceEntity;
        }

        /// <summary>
        /// Load database
        /// </summary>
        public override void LoadDatabase()
        {
            // Do nothing for VQB
        }

        /// <summary>
        /// Column order is table, database field, stage field, type, then include. Only include is
        /// editable and typed bool. The last three columns use DataColumn's default string type, so
        /// their values are stored as strings.
        /// </summary>
        protected override void CreateFieldTable()
        {
            this.fieldTable = new DataTable("Fields");
            DataColumn col = new DataColumn(VQBSettingsControl.VQBFieldsColumn.DATABASE_TABLES);
            col.ReadOnly = true;
            this.fieldTable.Columns.Add(col);
            col = new DataColumn(DatabaseSettingsControl.FieldsColumn.DATABASE_FIELDS);
            col.ReadOnly = true;
            this.fieldTable.Columns.Add(col);
            col = new DataColumn(DatabaseSettingsControl.FieldsColumn.STAGE_FIELDS);
            col.ReadOnly = true;
            this.fieldTable.Columns.Add(col);
            col = new DataColumn(DatabaseSettingsControl.FieldsColumn.TYPE);
            col.ReadOnly = true;
            this.fieldTable.Columns.Add(col);
            col = new DataColumn(DatabaseSettingsControl.FieldsColumn.INCLUDE);
            col.DataType = typeof(bool);
            this.fieldTable.Columns.Add(col);

            col = new DataColumn("primaryKey");
            this.fieldTable.Columns.Add(col);
            col = new DataColumn("supported");
            this.fieldTable.Columns.Add(col);
            col = new DataColumn("width");
            this.fieldTable.Columns.Add(col);


        }

        protected override void UpdateFieldTable()
        {
            this.FieldTable.Clear();

            Field[] fields = this.SelectedDatabase.Fields;

            // The table name is the last "/" segment of SelectedItem. For example, "dbo/ORDERS"
            // gives "ORDERS", and a value with no slash is used whole.
            string[] tablePath = this.SelectedItem.Split(new string[] { "/" }, StringSplitOptions.None);
            string tableName = tablePath[tablePath.Length - 1];
            // The foreach casts each Field to JdbcField, so any other Field type throws
            // InvalidCastException.
            foreach (JdbcField field in fields)
            {
                // Fields without a matching metadata field are skipped and get no row.
                JdbcField metaField = this.FindMetaField(field.JdbcName);

                if (metaField != null)
                {
                    DataRow row = this.FieldTable.NewRow();
                    row[VQBSettingsControl.VQBFieldsColumn.DATABASE_TABLES] = tableName;
                    row[DatabaseSettingsControl.FieldsColumn.DATABASE_FIELDS] = field.JdbcName;
                    row[DatabaseSettingsControl.FieldsColumn.STAGE_FIELDS] = metaField.Name;
                    // Every added row starts included, so Validate's "field selected" check passes
                    // whenever at least one row exists.
                    row[DatabaseSettingsControl.FieldsColumn.INCLUDE] = true;

                    row["primaryKey"] = metaField.PrimaryKey;
                    row["supported"] = metaField.Supported;
                    row["width"] = metaField.Width;
                    row[DatabaseSettingsControl.FieldsColumn.TYPE] = metaField.Type;

                    this.FieldTable.Rows.Add(row);
                }
            }

        }

        /// <summary>
        /// Used to initiate metadata information.
        /// Mainly it is used when map logic between 7.5X1 and 8.0 version
        /// </summary>
        public void LoadOldUseModelFieldtable() 
        {
            // Calls the base loader directly, because this class's LoadDatabase() override does
            // nothing.
            base.LoadDatabase();
        }
    }
}
