using System.Globalization;
using System.Resources;

namespace Elvizo.IXNEDEX.Common.Applications.Management.Properties
{
    /// <summary>
    /// The texts of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new ResourceManager("Elvizo.IXNEDEX.Common.Applications.Management.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string AddSeparator
        {
            get { return ResourceManager.GetString("AddSeparator", Culture); }
        }

        internal static string AdvancedSettingsCaption
        {
            get { return ResourceManager.GetString("AdvancedSettingsCaption", Culture); }
        }

        internal static string ClearCacheCaption
        {
            get { return ResourceManager.GetString("ClearCacheCaption", Culture); }
        }

        internal static string ClearCacheError
        {
            get { return ResourceManager.GetString("ClearCacheError", Culture); }
        }

        internal static string ConfirmDeleteCaption
        {
            get { return ResourceManager.GetString("ConfirmDeleteCaption", Culture); }
        }

        internal static string ConfirmDeleteMsg
        {
            get { return ResourceManager.GetString("ConfirmDeleteMsg", Culture); }
        }

        internal static string ConnectionAlreadyExists
        {
            get { return ResourceManager.GetString("ConnectionAlreadyExists", Culture); }
        }

        internal static string ConnectionTestFailed
        {
            get { return ResourceManager.GetString("ConnectionTestFailed", Culture); }
        }

        internal static string ConnectionTestFailedMsg
        {
            get { return ResourceManager.GetString("ConnectionTestFailedMsg", Culture); }
        }

        internal static string ConnectionTestPassed
        {
            get { return ResourceManager.GetString("ConnectionTestPassed", Culture); }
        }

        internal static string ConnectionTestPassedMsg
        {
            get { return ResourceManager.GetString("ConnectionTestPassedMsg", Culture); }
        }

        internal static string ConnectionsLabel
        {
            get { return ResourceManager.GetString("ConnectionsLabel", Culture); }
        }

        internal static string DefaultConnectionName
        {
            get { return ResourceManager.GetString("DefaultConnectionName", Culture); }
        }

        internal static string DuplicateSeparator
        {
            get { return ResourceManager.GetString("DuplicateSeparator", Culture); }
        }

        internal static string DuplicateSeparatorMessage
        {
            get { return ResourceManager.GetString("DuplicateSeparatorMessage", Culture); }
        }

        internal static string ErrorTitle
        {
            get { return ResourceManager.GetString("ErrorTitle", Culture); }
        }

        internal static string ErrorUpdatingConnection
        {
            get { return ResourceManager.GetString("ErrorUpdatingConnection", Culture); }
        }

        internal static string FileConfigLabel
        {
            get { return ResourceManager.GetString("FileConfigLabel", Culture); }
        }

        internal static string FileConfigTooltip
        {
            get { return ResourceManager.GetString("FileConfigTooltip", Culture); }
        }

        internal static string InvalidSeparator
        {
            get { return ResourceManager.GetString("InvalidSeparator", Culture); }
        }

        internal static string InvalidSeparatorMessage
        {
            get { return ResourceManager.GetString("InvalidSeparatorMessage", Culture); }
        }

        internal static string ManageEOL
        {
            get { return ResourceManager.GetString("ManageEOL", Culture); }
        }

        internal static string ManageFieldDelimiters
        {
            get { return ResourceManager.GetString("ManageFieldDelimiters", Culture); }
        }

        internal static string ManageHelpOptions
        {
            get { return ResourceManager.GetString("ManageHelpOptions", Culture); }
        }

        internal static string ManageTagDelimiters
        {
            get { return ResourceManager.GetString("ManageTagDelimiters", Culture); }
        }

        internal static string ManageTextQualifiers
        {
            get { return ResourceManager.GetString("ManageTextQualifiers", Culture); }
        }

        internal static string ModifySeparator
        {
            get { return ResourceManager.GetString("ModifySeparator", Culture); }
        }

        internal static string NoConnectionName
        {
            get { return ResourceManager.GetString("NoConnectionName", Culture); }
        }

        internal static string NoConnectionSelectedCaption
        {
            get { return ResourceManager.GetString("NoConnectionSelectedCaption", Culture); }
        }

        internal static string NoConnectionSelectedToDelete
        {
            get { return ResourceManager.GetString("NoConnectionSelectedToDelete", Culture); }
        }

        internal static string NoConnectionSelectedToEdit
        {
            get { return ResourceManager.GetString("NoConnectionSelectedToEdit", Culture); }
        }

        internal static string NoConnectionSelectedToTest
        {
            get { return ResourceManager.GetString("NoConnectionSelectedToTest", Culture); }
        }

        internal static string NoDatabaseDriver
        {
            get { return ResourceManager.GetString("NoDatabaseDriver", Culture); }
        }

        internal static string Option
        {
            get { return ResourceManager.GetString("Option", Culture); }
        }

        internal static string PleaseSelectDriver
        {
            get { return ResourceManager.GetString("PleaseSelectDriver", Culture); }
        }

        internal static string Required
        {
            get { return ResourceManager.GetString("Required", Culture); }
        }

        internal static string RestartApplication
        {
            get { return ResourceManager.GetString("RestartApplication", Culture); }
        }

        internal static string RunServiceSettings
        {
            get { return ResourceManager.GetString("RunServiceSettings", Culture); }
        }

        internal static string TitleString
        {
            get { return ResourceManager.GetString("TitleString", Culture); }
        }

        internal static string TooltipLabel
        {
            get { return ResourceManager.GetString("TooltipLabel", Culture); }
        }

        internal static string Value
        {
            get { return ResourceManager.GetString("Value", Culture); }
        }
    }
}
