using System;
using System.Data;
using DataRow = System.Data.DataRow;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.UltraWinGrid;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Elvizo.IXNEDEX.VisualQueryBuilder;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.PreviewFile;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Elvizo.IXNEDEX.CM;


namespace Elvizo.IXNEDEX.Controls.Database
{
    /// <summary>
    /// Settings control that replaces the table picker with a free SQL text box, plus buttons to
    /// open the visual query builder and to regenerate the schema.
    /// </summary>
    public class VQBSettingsControl : DatabaseSettingsControl
    {
        private Button btnBuildSQL;
        private Button btnRegenerateSchema;

        /// <summary>
        /// Matches a user option such as #{Doc} and captures the text between the braces.
        /// </summary>
        private const string USER_DATAFLOW_OPTION_PATTERN = @"\#\{([^}]+)\}";
        /// <summary>
        /// Matches a single-quoted literal, including an empty one, so placeholders inside quotes
        /// can be removed.
        /// </summary>
        private const string MIRAGE_DATAFLOW_OPTION_SINGLE_QUOTE = @"\'([^']*)\'"; //QMW3.2 Merge - used to remove any user feilds withing single quotes     

        /// <summary>
        /// Field grid columns specific to the visual query builder
        /// </summary>
        public struct VQBFieldsColumn
        {
            public static string DATABASE_TABLES = Properties.Resources.DatabaseFieldParent;

        }

        public VQBSettingsControl()
        {
            // The table selector is hidden because this control takes a full SQL statement
            // instead.
            this.label2.Hide();
            this.TableBox.Hide();
            // Hidden controls keep their cells in Mono's table layout, so they leave the table: the SQL box and Build SQL take their cells.
            foreach (Control replaced in new Control[] { this.label2, this.TableBox, this.CreateTableButton }) this.tableLayoutPanel1.Controls.Remove(replaced);

            // Add the button which will call the VQB.
            this.btnBuildSQL = new Button();
            this.btnBuildSQL.Text = Elvizo.IXNEDEX.Controls.Database.Properties.Resources.BuilSQLButton;
            this.btnBuildSQL.Visible = false;
            this.btnBuildSQL.AutoSize = true;
            this.btnBuildSQL.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
                           | AnchorStyles.Right);
            // Borrows the run button's position and size so the new button lines up with it in the
            // layout.
            this.btnBuildSQL.Location = RunWhereButton.Location;
            this.btnBuildSQL.Size = RunWhereButton.Size;
            tableLayoutPanel1.Controls.Add(btnBuildSQL, 2, 1);

            //QMW3.2 Merge - add Regenerate button
            this.CreateRegenerateSchemaButton();
            this.tableLayoutPanel1.Controls.Add(btnRegenerateSchema, 2, 2);
            
            #region Where/SQLText Box
            this.label3.Text = Properties.Resources.SqlText;
            tableLayoutPanel1.SetCellPosition(this.label3, new TableLayoutPanelCellPosition(0, 1));

            tableLayoutPanel1.SetCellPosition(this.WhereBox, new TableLayoutPanelCellPosition(1, 1));
            // The SQL box spans three rows, which leaves the build, regenerate and run buttons
            // stacked in column 2.
            tableLayoutPanel1.SetRowSpan(this.WhereBox, 3);
            tableLayoutPanel1.Controls.Add(this.RunWhereButton, 2, 3);


            this.WhereBox.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            #endregion

            this.SetSortTabVisible(false);
            label3.Location = label2.Location;
            WhereBox.Location = TableBox.Location;
            // Allows a complete statement instead of only a where clause.
            this.WhereBox.WhereClauseOnly = false;
            this.btnBuildSQL.Click += new EventHandler(this.Handler_Click);

            this.btnRegenerateSchema.Click += new EventHandler(this.RegenerateButtonClicked); //QMW3.2 Merge - add Regenerate button
            // Puts the run button after the regenerate button in tab order.
            this.RunWhereButton.TabIndex = this.btnRegenerateSchema.TabIndex+ 1; //QMW3.2 Merge - add Regenerate Button
        }

        //QMW3.2 Merge - metod for creating the regenerate schema button
        private void CreateRegenerateSchemaButton()
        {
            this.btnRegenerateSchema = new Button();
            this.btnRegenerateSchema.Text = Properties.Resources.RegenerateSchema;
            this.btnRegenerateSchema.Visible = false;
            this.btnRegenerateSchema.AutoSize = true;
            this.btnRegenerateSchema.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
                           | AnchorStyles.Right);
            this.btnRegenerateSchema.Location = RunWhereButton.Location;
            this.btnRegenerateSchema.Size = RunWhereButton.Size;
        }

        /// <summary>
        /// Tab 2 will be used VQB that removed Sort function
        /// </summary>
        /// <param name="isVisible"></param>
        protected override void SetSortTabVisible(bool isVisible)
        {
            this.tabControl1.Tabs[1].Visible = isVisible;
        }

        protected override void SetReadOnly()
        {
            this.btnBuildSQL.Enabled = !this.ReadOnly;
            base.SetReadOnly();
        }

        public void SetLicense(bool licensed)
        {
            this.btnBuildSQL.Visible = licensed;
            this.btnRegenerateSchema.Visible = licensed;
        }

        /// <summary>
        /// Gets or sets SQL Statement
        /// </summary>
        public string SQLStatement
        {
            get 
            {
                return this.WhereBox.SqlText;
            }
            set
            {
                this.WhereBox.SqlText = value;
            }
        }

        /// <summary>
        /// return VisualQueryBuilderResult.This method need to be overriden in rev/DI
        /// </summary>
        /// <param name="connectionName">Connection name used by vqb control</param>
        /// <returns>VisualQueryBuilderResult</returns>
        protected virtual VisualQueryBuilderResult OpenVisualQueryBuilder(string connectionName)
        {
            return null;
        }

        /// <summary>
        /// Call VQB object when 'Select SQL Data' button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Handler_Click(object sender, System.EventArgs e)
        {
            // Returns null in this class, so the button does nothing unless a subclass overrides
            // OpenVisualQueryBuilder.
            OpenVisualQueryBuilder(this.selectedConnectionName);
        }


        /// <summary>
        /// It has implemented SelectedConnectionName property, so don't need to consider the dropDown does not show selected row
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void ConnectionCombo_ValueChanged(object sender, EventArgs e)
        {
            UltraGridRow ultraRow = this.ConnectionCombo.SelectedRow;
            base.ConnectionCombo_ValueChanged(sender, e);
        }

        protected virtual void AlterFieldGrid()
        {
            this.FieldGrid.DisplayLayout.Bands[0].Columns[DatabaseSettingsControl.FieldsColumn.INCLUDE].Hidden = true;
        }        

        /// <summary>
        /// Return the validation result of selected connection name,use validation result object need Refrence k_ValidationResult
        /// </summary>
        /// <returns>result</returns>
        public override IValidationResult Validate()
        {
            List<string> errorMessages = new List<string>();
            // Field selection is only checked when a connection is chosen; the keyword check runs
            // either way.
            if (this.ConnectionCombo.SelectedRow == null)
            {
                errorMessages.Add(Properties.Resources.NoConnectionSelectedMsg);
            }
            else
            {
                bool fieldSelected = false;
                foreach (DataRow row in FieldTable.Rows)
                {
                    if (Convert.ToBoolean(row[DatabaseSettingsControl.FieldsColumn.INCLUDE]))
                    {
                        fieldSelected = true;
                        break;
                    }
                }
                if (!fieldSelected)
                {
                    errorMessages.Add(Properties.Resources.NoFieldsDefinedMsg);
                }
            }

            //To Check the Where html field contatin dataFlowOption. If yes alert the internal keyword is used.
            if (IsKeywordUsedInQuery(this.WhereBox.SqlText))
            {
                // keywordText is filled by IsKeywordUsedInQuery and cleared after it is used, so
                // no stale value carries into the next check.
                errorMessages.Add(string.Format(Properties.Resources.InternalKeywordUsageDenied, keywordText));
                this.keywordText = string.Empty;
            }

            // Valid only when no messages were collected.
            return new ValidationResult(errorMessages.ToArray(), errorMessages.Count == 0);
        }

        /// <summary>
        /// Make disable to edit Where-clause/connection; used while Data-flow-option is configured 
        /// </summary>
        public void DisableEditing()
        {
            this.WhereBox.Enabled = false;
            this.btnBuildSQL.Enabled = false;
            this.RunWhereButton.Enabled = false;
            this.ManageConnectionButton.Enabled = false;
            this.ConnectionCombo.Enabled = false;
        }

        /// <summary>
        /// To ignore AQB and activate the build button, if dataflow option is defined
        /// </summary>
        protected override void OnWhereClauseChanged()
        {
            // Any #{...} option outside single quotes bypasses the query builder and disables its
            // button.
            this.ignoreAQB = this.DataFlowOptionDefined(WhereBox.SqlText); //QMW3.2 Merge - check AQB option has been added
            this.ControBuildSQLButtonState(!this.ignoreAQB); //QMW3.2 Merge - change to AQBOption

            //To Check the Where html field contatin dataFlowOption. If yes alert the internal keyword is used.
            if (IsKeywordUsedInQuery(this.WhereBox.SqlText))
            {
                this.ShowInternalKeywordUsed(string.Format(Properties.Resources.InternalKeywordUsageDenied, keywordText));
                this.keywordText = string.Empty;
            }
            else
            {
                this.ShowInternalKeywordUsed(string.Empty);
            }
        }

        /// <summary>
        /// To verify the where clause of VariableFields (Left, Right & Mid)
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        protected bool DataFlowOptionDefined(string query) 
        {
            // QMW3.2 Merge - Remove any user feilds found in single quotes 
            foreach(Match serQ in Regex.Matches(query, MIRAGE_DATAFLOW_OPTION_SINGLE_QUOTE))
            {
                // Quoted text is removed first, so a placeholder inside a string literal is not
                // counted as an option.
                query = query.Replace(serQ.ToString(), ""); //In case of |SEL FROM table WHERE F1 = '#{THIS_FEILD_IS_IN_QUOTES}' |#{pscDir:StagingAreas}\#{Doc}.xml|  . It wont be counted in the user feilds
            }
               
            string[] dfOptions = this.GetUserDataflowOptions(query);

           // Splitting an empty string yields one empty element, which here means no options were
           // found.
           if(dfOptions.Length == 1 && string.IsNullOrEmpty(dfOptions[0]))
           {
               return false;
           }

           return (dfOptions.Length > 0);
        }

        /// <summary>
        /// Internal method to return all the options used in a query
        /// </summary>
        /// <param name="sqlStatement"></param>
        /// <returns></returns>
        private string[] GetUserDataflowOptions(string sqlStatement)
        {
            // Option names are joined with commas and then split again. A name that contains a
            // comma is therefore split into several entries.
            string dfOptions = string.Empty;
            MatchCollection dataFlowOptions = Regex.Matches(sqlStatement, USER_DATAFLOW_OPTION_PATTERN);//QMW3.2 Merge - replace the quotation mark with apostraph

            foreach (var dfOption in dataFlowOptions)
            {
                string dfOptionStr = dfOption.ToString();
                // Strips the "#{" prefix and the "}" suffix. For "#{Doc}" (length 6), the
                // substring starts at 2 with length 6-2-1=3, giving "Doc".
                string userDataflowOption = dfOptionStr.Substring(this.dfOptionsStartSequence.Length, dfOptionStr.Length - this.dfOptionsStartSequence.Length - dfOptionsEndSequence.Length);
                dfOptions += userDataflowOption + ",";
            }

            // Drops the trailing comma so the split does not add an empty last element.
            dfOptions = dfOptions.TrimEnd(",".ToCharArray());

            return dfOptions.Split(",".ToCharArray());            
        }

        private string keywordText = string.Empty;

        /// <summary>
        /// The fullform of this variable name is used to enable/disable the edit controls with the presence of the Data Flow Option
        /// </summary>
        protected string dfOptionsStartSequence = "#{";
        private const string dfOptionsEndSequence = @"}";        
        private const string INTERNAL_KEYWORD = "internal_fields";
        protected bool ignoreAQB = false; //QMW3.2 Merge - changed Keywordto AQB

        /// <summary>
        /// This method determines whether the sqlQuery contains a Keyword or not.
        /// If the keyword found then we should not allow the user to save this package.
        /// </summary>
        ///<param name="query"></param>        
        /// <returns></returns>
        private bool IsKeywordUsedInQuery(string query)
        {          
            string[] dfOptions = this.GetUserDataflowOptions(Regex.Replace(query, MIRAGE_DATAFLOW_OPTION_SINGLE_QUOTE, ""));

            if (dfOptions.Length == 1 && string.IsNullOrEmpty(dfOptions[0]))
            {
                return false;
            }

            foreach (string dfOption in dfOptions)
            {
                // The match is case-insensitive, so "Internal_Fields" is rejected as well.
                if (dfOption.Equals(INTERNAL_KEYWORD, StringComparison.CurrentCultureIgnoreCase))
                {
                    this.keywordText = dfOption;
                    return true;
                }
            }

            return false;
        }
        //QMW3.2 Merge - change form keyword to AQB

        private void ControBuildSQLButtonState(bool enable)
        {
            this.btnBuildSQL.Enabled = enable; 
        }


        //QMW3.2 Merge - RegenerateButtonClicked
        private void RegenerateButtonClicked(object sender, EventArgs e)
        {            
            Cursor.Current = Cursors.WaitCursor;
            // UpdateModel runs on the UI thread, so the wait cursor stays shown until it returns.
            this.UpdateModel();
            Cursor.Current = Cursors.Default;
        }
    }
}
