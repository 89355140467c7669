using System.Globalization;
using System.Resources;

namespace Elvizo.IXNEDEX.Versioning.Properties
{
    /// <summary>
    /// The texts of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new ResourceManager("Elvizo.IXNEDEX.Versioning.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string ErrorSelectingVersion
        {
            get { return ResourceManager.GetString("ErrorSelectingVersion", Culture); }
        }

        internal static string ErrorExecutingOperation
        {
            get { return ResourceManager.GetString("ErrorExecutingOperation", Culture); }
        }

        internal static string DeleteExposedVersionDialogText
        {
            get { return ResourceManager.GetString("DeleteExposedVersionDialogText", Culture); }
        }

        internal static string DeleteExposedVersionDialogCaption
        {
            get { return ResourceManager.GetString("DeleteExposedVersionDialogCaption", Culture); }
        }

        internal static string DeleteVersionDialogText
        {
            get { return ResourceManager.GetString("DeleteVersionDialogText", Culture); }
        }

        internal static string DeleteVersionDialogCaption
        {
            get { return ResourceManager.GetString("DeleteVersionDialogCaption", Culture); }
        }

        internal static string DeleteVersionError
        {
            get { return ResourceManager.GetString("DeleteVersionError", Culture); }
        }

        internal static string PromoteVersionDialogText
        {
            get { return ResourceManager.GetString("PromoteVersionDialogText", Culture); }
        }

        internal static string PromoteVersionDialogCaption
        {
            get { return ResourceManager.GetString("PromoteVersionDialogCaption", Culture); }
        }

        internal static string VersionNameOnExpose
        {
            get { return ResourceManager.GetString("VersionNameOnExpose", Culture); }
        }
    }
}
