using System.Globalization;
using System.Resources;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Properties
{
    /// <summary>
    /// The texts of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new ResourceManager("Elvizo.IXNEDEX.Common.Applications.Dataflows.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string ItemsNullException
        {
            get { return ResourceManager.GetString("ItemsNullException", Culture); }
        }

        internal static string ObjNullException
        {
            get { return ResourceManager.GetString("ObjNullException", Culture); }
        }

        internal static string DataflowChannel
        {
            get { return ResourceManager.GetString("DataflowChannel", Culture); }
        }

        internal static string MustBeChannelType
        {
            get { return ResourceManager.GetString("MustBeChannelType", Culture); }
        }

        internal static string InspectionPointNullException
        {
            get { return ResourceManager.GetString("InspectionPointNullException", Culture); }
        }

        internal static string UnableToConvertToEmbed
        {
            get { return ResourceManager.GetString("UnableToConvertToEmbed", Culture); }
        }

        internal static string ReportNodeNullException
        {
            get { return ResourceManager.GetString("ReportNodeNullException", Culture); }
        }

        internal static string NewStageNullException
        {
            get { return ResourceManager.GetString("NewStageNullException", Culture); }
        }
    }
}
