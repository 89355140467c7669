using System.Globalization;
using System.Resources;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Properties
{
    /// <summary>
    /// The texts of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new ResourceManager("Elvizo.IXNEDEX.Common.Applications.Dataflows.Toolbox.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string ActivitiesText
        {
            get { return ResourceManager.GetString("ActivitiesText", Culture); }
        }

        internal static string ActivityLabel
        {
            get { return ResourceManager.GetString("ActivityLabel", Culture); }
        }

        internal static string ConfigError
        {
            get { return ResourceManager.GetString("ConfigError", Culture); }
        }

        internal static string DocumentText
        {
            get { return ResourceManager.GetString("DocumentText", Culture); }
        }

        internal static string ErrorDeployStage
        {
            get { return ResourceManager.GetString("ErrorDeployStage", Culture); }
        }

        internal static string InputLabel
        {
            get { return ResourceManager.GetString("InputLabel", Culture); }
        }

        internal static string OutputLabel
        {
            get { return ResourceManager.GetString("OutputLabel", Culture); }
        }

        internal static string ReportText
        {
            get { return ResourceManager.GetString("ReportText", Culture); }
        }

        internal static string StagesText
        {
            get { return ResourceManager.GetString("StagesText", Culture); }
        }
    }
}
