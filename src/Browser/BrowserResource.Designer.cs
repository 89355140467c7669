using System.Globalization;
using System.Resources;

namespace Browser
{
    /// <summary>
    /// The texts of BrowserResource.resx.
    /// </summary>
    internal class BrowserResource
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new ResourceManager("Browser.BrowserResource", typeof(BrowserResource).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string SelectDatabaseItemCaption
        {
            get { return ResourceManager.GetString("SelectDatabaseItemCaption", Culture); }
        }

        internal static string DatabaseBrowserOpenError
        {
            get { return ResourceManager.GetString("DatabaseBrowserOpenError", Culture); }
        }

        internal static string DatabaseBrowserColumnName
        {
            get { return ResourceManager.GetString("DatabaseBrowserColumnName", Culture); }
        }

        internal static string FilterText
        {
            get { return ResourceManager.GetString("FilterText", Culture); }
        }

        internal static string ItemCountError
        {
            get { return ResourceManager.GetString("ItemCountError", Culture); }
        }

        internal static string UnableOpenDBError
        {
            get { return ResourceManager.GetString("UnableOpenDBError", Culture); }
        }

        internal static string InvalidSourceError
        {
            get { return ResourceManager.GetString("InvalidSourceError", Culture); }
        }

        internal static string SelectText
        {
            get { return ResourceManager.GetString("SelectText", Culture); }
        }

        internal static string OpenText
        {
            get { return ResourceManager.GetString("OpenText", Culture); }
        }
    }
}
