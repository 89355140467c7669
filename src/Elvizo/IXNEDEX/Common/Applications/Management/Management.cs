using System.Globalization;
using System.Resources;

namespace Elvizo.IXNEDEX.Common.Applications.Management
{
    /// <summary>
    /// The texts of Management.resx: the help topic of the connections page and the descriptions
    /// of the built-in separators, by the names the server gives them. Its resources keep the
    /// base name that Separator's resource manager asks for.
    /// </summary>
    internal class Management
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new ResourceManager("Elvizo.ESD.Common.Applications.Management.Management", typeof(Management).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string DBConnectionHelpTopic
        {
            get { return ResourceManager.GetString("DBConnectionHelpTopic", Culture); }
        }
    }
}
