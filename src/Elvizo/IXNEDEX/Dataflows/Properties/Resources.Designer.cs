using System.Globalization;
using System.Resources;

namespace Elvizo.IXNEDEX.Dataflows.Properties
{
    /// <summary>
    /// The texts of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new ResourceManager("Elvizo.IXNEDEX.Dataflows.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string ChannelModelNotSet
        {
            get { return ResourceManager.GetString("ChannelModelNotSet", Culture); }
        }
    }
}
