using System.Globalization;
using System.Resources;

namespace Elvizo.IXNEDEX.Options.Properties
{
    /// <summary>
    /// The texts of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new ResourceManager("Elvizo.IXNEDEX.Options.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// The activity '{0}' is not installed on the server.
        /// </summary>
        internal static string CANNOT_FIND_ACTIVITY
        {
            get { return ResourceManager.GetString("CANNOT_FIND_ACTIVITY", Culture); }
        }
    }
}
