using System.Globalization;
using System.Resources;

namespace Elvizo.ESDCommonUI.Properties
{
    /// <summary>
    /// The texts of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new ResourceManager("Elvizo.ESDCommonUI.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string OKButtonLabel
        {
            get { return ResourceManager.GetString("OKButtonLabel", Culture); }
        }

        internal static string CancelButtonLabel
        {
            get { return ResourceManager.GetString("CancelButtonLabel", Culture); }
        }

        internal static string CloseButtonLabel
        {
            get { return ResourceManager.GetString("CloseButtonLabel", Culture); }
        }

        internal static string RetryButtonLabel
        {
            get { return ResourceManager.GetString("RetryButtonLabel", Culture); }
        }

        internal static string ApplyButtonLabel
        {
            get { return ResourceManager.GetString("ApplyButtonLabel", Culture); }
        }

        internal static string YeToAllButtonLabel
        {
            get { return ResourceManager.GetString("YeToAllButtonLabel", Culture); }
        }

        internal static string YesButtonLabel
        {
            get { return ResourceManager.GetString("YesButtonLabel", Culture); }
        }

        internal static string NoToAllButtonLabel
        {
            get { return ResourceManager.GetString("NoToAllButtonLabel", Culture); }
        }

        internal static string NoButtonLabel
        {
            get { return ResourceManager.GetString("NoButtonLabel", Culture); }
        }

        internal static string HelpButtonLabel
        {
            get { return ResourceManager.GetString("HelpButtonLabel", Culture); }
        }

        internal static string NoDataMessage
        {
            get { return ResourceManager.GetString("NoDataMessage", Culture); }
        }

        internal static string PreviewBoxLabel
        {
            get { return ResourceManager.GetString("PreviewBoxLabel", Culture); }
        }

        internal static string WrongFileException
        {
            get { return ResourceManager.GetString("WrongFileException", Culture); }
        }

        internal static string ErrorLoadingColumns
        {
            get { return ResourceManager.GetString("ErrorLoadingColumns", Culture); }
        }

        internal static string ListOfString
        {
            get { return ResourceManager.GetString("ListOfString", Culture); }
        }
    }
}
