using System.Globalization;
using System.Resources;

namespace Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Properties
{
    /// <summary>
    /// The texts of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new ResourceManager("Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Support.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// The plug-in model does not keep stage settings.
        /// </summary>
        internal static string StageSettingErrMsg
        {
            get { return ResourceManager.GetString("StageSettingErrMsg", Culture); }
        }

        /// <summary>
        /// The plug-in model does not keep stage options.
        /// </summary>
        internal static string StageOptionErrMsg
        {
            get { return ResourceManager.GetString("StageOptionErrMsg", Culture); }
        }

        /// <summary>
        /// Validation errors
        /// </summary>
        internal static string ValidationErrorsCaption
        {
            get { return ResourceManager.GetString("ValidationErrorsCaption", Culture); }
        }
    }
}
