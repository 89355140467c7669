using System;
using System.Windows.Forms;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces;
using log4net;
using Elvizo.IXNEDEX.CM;
using Elvizo.ESDCommonUI;
using EditorButton = Elvizo.ESDCommonUI.EditorButton;
using EditorButtons = Elvizo.ESDCommonUI.EditorButtons;
using VisualQueryBuilder.Properties;

namespace Elvizo.IXNEDEX.VisualQueryBuilder
{
    /// <summary>
    /// The Visual Query Builder (VQB) is a visual interface that allows users to construct
    /// queries against a database and to view and retrieve data.
    /// </summary>
    public class VisualQueryBuilder
    {
        private bool bLicensed;
        private IPlugInContext plugInCtxt;
        private VisualQueryBuilderControl visualQueryBuilderControl;
        private CommonEditorDialog commonEditorDialog;
        private string strConnection = string.Empty;
        private string strSQLQuery = string.Empty;

        /// <summary>
        /// Initializes a new instance of the VisualQueryBuilder class.
        /// </summary>
        /// <param name="connectionName">Database Connection Name.</param>
        /// <param name="plugInContext">Plugin Context.</param>
        public VisualQueryBuilder(string connectionName, IPlugInContext plugInContext, bool bLicensed = false)
        {
            try
            {
                // The null context is checked before the connection name, so when both are invalid
                // the user sees only the context error.
                if (plugInContext == null)
                {
                    throw new ArgumentException(Elvizo.IXNEDEX.VisualQueryBuilder.Properties.Resources.PlugInContextNotNull, Elvizo.IXNEDEX.VisualQueryBuilder.Properties.Resources.PlugInContext);
                }

                // Verify Connection
                if (string.IsNullOrEmpty(connectionName))
                {
                    throw new ArgumentException(Elvizo.IXNEDEX.VisualQueryBuilder.Properties.Resources.ConnectionNameNotNull, Elvizo.IXNEDEX.VisualQueryBuilder.Properties.Resources.ConnectionName);
                }

                // The fields are set only after both checks pass, so a failed check leaves
                // ConnectionName as string.Empty.
                this.strConnection = connectionName;
                this.plugInCtxt = plugInContext;
                this.bLicensed = bLicensed;

                // Create a new VQB Control
                this.visualQueryBuilderControl = new VisualQueryBuilderControl(strConnection, strSQLQuery, bLicensed, plugInCtxt);

                // Create Visual Query Builder
                this.commonEditorDialog = new CommonEditorDialog(this.visualQueryBuilderControl, Elvizo.IXNEDEX.VisualQueryBuilder.Properties.Resources.VQBWindowCaption,
                                                                 EditorButtons.Cancel | EditorButtons.OK, EditorButton.Cancel, EditorButton.OK);
            }
            catch (System.Exception exc)
            {
                log.Error("Meta data not found", exc);
                Elvizo.IXNEDEX.CM.MessageBox.ShowError(Elvizo.IXNEDEX.VisualQueryBuilder.Properties.Resources.MetaDataNotFound, exc);
            }
        }

        /// <summary>
        /// Initializes a new instance of the VisualQueryBuilder class.
        /// </summary>
        /// <param name="connectionName">Database Connection Name.</param>
        /// <param name="plugInContext">Plugin Context.</param>
        /// <param name="sql">The SQL query.</param>
        public VisualQueryBuilder(string connectionName, IPlugInContext plugInContext, string sql, bool bLicensed = false)
        {
            try
            {
                if (plugInContext == null)
                {
                    throw new ArgumentException(Elvizo.IXNEDEX.VisualQueryBuilder.Properties.Resources.PlugInContextNotNull, Elvizo.IXNEDEX.VisualQueryBuilder.Properties.Resources.PlugInContext);
                }

                // Verify Connection
                if (string.IsNullOrEmpty(connectionName))
                {
                    throw new ArgumentException(Elvizo.IXNEDEX.VisualQueryBuilder.Properties.Resources.ConnectionNameNotNull, Elvizo.IXNEDEX.VisualQueryBuilder.Properties.Resources.ConnectionName);
                }
                
                this.strConnection = connectionName;
                this.plugInCtxt = plugInContext;
                // A null sql is stored as it is, without replacing it with string.Empty, and it is
                // passed on to the control unchanged.
                this.strSQLQuery = sql;
                this.bLicensed = bLicensed;

                // Create a new VQB Control
                this.visualQueryBuilderControl = new VisualQueryBuilderControl(strConnection, strSQLQuery, bLicensed, plugInCtxt);

                // Create Visual Query Builder
                this.commonEditorDialog = new CommonEditorDialog(this.visualQueryBuilderControl, Elvizo.IXNEDEX.VisualQueryBuilder.Properties.Resources.VQBWindowCaption,
                                                                 EditorButtons.Cancel | EditorButtons.OK, EditorButton.Cancel, EditorButton.OK);
            }
            catch (System.Exception exc)
            {
                log.Error("Meta data not found", exc);
                Elvizo.IXNEDEX.CM.MessageBox.ShowError(Elvizo.IXNEDEX.VisualQueryBuilder.Properties.Resources.MetaDataNotFound, exc);
            }
        }

        /// <summary>
        /// Gets the database connection name.
        /// </summary>
        public string ConnectionName
        {
            get
            {
                return this.strConnection;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the component is licensed or not.
        /// </summary>
        public bool IsLicensed
        {
            get
            {
                return this.bLicensed;
            }

            set
            {
                this.bLicensed = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating an initial SQL query.
        /// </summary>
        public string SQLQuery
        {
            get
            {
                return this.strSQLQuery;
            }
            set
            {
                this.strSQLQuery = value;
            }
        }

        /// <summary>
        /// This delegates to the control without a null check, so it throws when the constructor
        /// failed.
        /// </summary>
        public bool isDBSupported()
        {
            return visualQueryBuilderControl.isDBSupported();
        }

        /// <summary>
        /// The Open method of the Visual Query Builder opens up a form
        /// that provides a set of controls that allow the user to define
        /// the view query.
        /// <para>Returns the VisualQueryBuilderResult object, which contains the type and
        /// path to the data base object, the WHERE clause and the selected
        /// column list.</para>
        /// </summary>
        /// <returns> VisualQueryBuilderResult result </returns>
        public VisualQueryBuilderResult Open()
        {
            // Open has three outcomes: a result with Cancel set when the dialog is dismissed, a
            // filled result, or null when anything throws. Callers must check for null as well as
            // Cancel.
            VisualQueryBuilderResult result = null;
            try
            {
                // Set the SQL to the Control
                if (bLicensed)
                {
                    this.visualQueryBuilderControl.SQLQuery = this.strSQLQuery;
                    
                }
                else
                {
                    // Metadata is still updated from the sql query
                    this.visualQueryBuilderControl.UpdateMetaData(this.bLicensed, this.strSQLQuery);
                }
                // Start the Visual Query Builder
                if (this.bLicensed)
                {
                    // Any result other than OK, including closing the window, counts as a cancel.
                    // The cancel result carries only the flag, with no path, columns or SQL.
                    if (this.commonEditorDialog.ShowDialog() != DialogResult.OK)
                    {
                        result = new VisualQueryBuilderResult();
                        result.Cancel = true;
                        return result;
                    }
                    else
                    {
                        // Update Active Query Builder
                        visualQueryBuilderControl.UpdateAQBState();
                    }
                }

                // Gets VQB results
                result = new VisualQueryBuilderResult()
                {
                    DBObjectPath = visualQueryBuilderControl.getDbpath(),
                    DBObjectType = visualQueryBuilderControl.getDBType(),
                    SelectList = visualQueryBuilderControl.getSelectListStringQualified(),
                    WhereClause = visualQueryBuilderControl.getWhereClauseString(),
                    SQLQuery = visualQueryBuilderControl.getSql(),
                    FromClause = visualQueryBuilderControl.getFromClause(),
                    SelectListMetadata = visualQueryBuilderControl.getStructSelectListStatistics()
                };
                
            }
            catch (System.Exception exc)
            {
                // Any value already built is discarded, so a partly read result never reaches the
                // caller.
                result = null;

                log.Error("Unable to build error message", exc);
                Elvizo.IXNEDEX.CM.MessageBox.ShowError(Elvizo.IXNEDEX.VisualQueryBuilder.Properties.Resources.UnableToBuildErrMsg, exc);
            }

            return result;
        }

        /// <summary>
        /// The logger is one static instance shared by every VisualQueryBuilder, and it is named
        /// after this type.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(VisualQueryBuilder));
    }
}
