/*
 * Opens a modal picker for database items and returns the chosen item's path and type, or null.
 * OpenDatabaseBrowser stores its arguments in static fields, creates a DatabaseBrowserView and a
 * BrowserDatabaseData, and then calls CreateDialog, which copies those fields onto the view before
 * ShowDialog runs. All state is static, so each call overwrites the settings left by the previous
 * one. Exceptions are logged, shown in a message box and turned into a null result.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

using log4net;

using Elvizo.IXNEDEX.CM;
using Elvizo.IXNEDEX.Controls.FileBrowser;

namespace Browser
{
	public class Browser
	{
		/// <summary>
		/// Always used as the view's path separator for database paths.
		/// </summary>
		private const string SERVER_PATH_SEPARATOR = "/";

        #region constructor and destructor
        /// <summary>
        /// Konstruktor des Browsers
        /// </summary>
        public Browser()
        {

        }
        #endregion


		private static string dataSource;
		/// <summary>
		/// OpenDatabaseBrowser clears the backing field before every dialog, so a value set here
		/// beforehand never reaches the view.
		/// </summary>
		public static string ActiveDataSource
		{
			get
			{
				return Browser.dataSource;
			}
			set
			{
				Browser.dataSource = value;
			}
		}

        /// <summary>
        /// These fields carry settings from OpenDatabaseBrowser to CreateDialog, which only reads
        /// them, so they must be assigned before CreateDialog is called.
        /// </summary>
        private static IBrowserForm browser = null;
        private static IBrowserData browserData = null;
        private static string browserPath;
        private static string header;
        private static string pathSeparator;
        private static string filename;
        private static bool fileIsRequired;

        public static DataBaseBrowserResult OpenDatabaseBrowser(string path, string connectionName, Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.DataSource.DataSourceAccess access, Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Interfaces.IPlugInContext context)
        {
            DataBaseBrowserResult result = null;
            browserPath = path;
	        fileIsRequired = true;
	        filename = "";
	        header = BrowserResource.SelectDatabaseItemCaption;
	        pathSeparator = SERVER_PATH_SEPARATOR;

	        dataSource = "";
	        browser = new DatabaseBrowserView();

	        BrowserDatabaseData browserData = new BrowserDatabaseData();
	        // The local variable hides the static field of the same name; this assignment is what
	        // lets CreateDialog hand the data object to the view.
	        Browser.browserData = browserData;
            browserData.ConnectionName = connectionName;
	        browserData.Access = access;
            browserData.Context = context;

	        try
	        {
		        CreateDialog();

 		        // Any result other than OK leaves result null, the same value returned on error.
 		        if (browser.ShowDialog() == DialogResult.OK)
		        {
			        result = new DataBaseBrowserResult();
					result.path = browser.FileName;
			        // The view's FileID is stored as an int in the result.
			        result.type = (int)browser.FileID;
		        }
	            return result;
	        }
            catch (Exception e)
	        {
		        // The exception message is formatted into the resource text, logged as a warning
		        // together with the exception, and shown to the user.
		        string errorString = String.Format(BrowserResource.DatabaseBrowserOpenError, e.Message);
		        log.Warn(errorString, e);
		        Elvizo.IXNEDEX.CM.MessageBox.ShowError(errorString);

		        return null;
	        }
        }

        /// <summary>
        /// Hilfsfunktion zur Erstellung des Dateibrowsers
        /// </summary>
        private static void CreateDialog()
        {
            // A wait cursor is shown while the form initializes and is reset to the default
            // afterwards.
            Cursor.Current = Cursors.WaitCursor;
            Cursor.Show();

			browser.Header = header;
			browser.PathSeparator = pathSeparator;
			browser.SelectedDataSource = dataSource;
			browser.FileName = filename;
			browser.FullPath = browserPath;
			browser.SetBrowserData(browserData);
			browser.FileExistRequired = fileIsRequired;
			// InitializeForm runs last, after every property and the data object have been set.
			browser.InitializeForm();

            Cursor.Current = Cursors.Default;
            Cursor.Show();
        }

        static ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }

    /// <summary>
    /// Holds the selection from an OK dialog: path is the view's FileName and type is its FileID.
    /// </summary>
    public class DataBaseBrowserResult
    {
        public string path;
        public int type;
    }

}
