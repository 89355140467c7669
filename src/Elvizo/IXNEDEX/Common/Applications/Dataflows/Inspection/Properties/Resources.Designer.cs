using System.Globalization;
using System.Resources;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Properties
{
    /// <summary>
    /// The texts of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new ResourceManager("Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string InspectPaneTitleString
        {
            get { return ResourceManager.GetString("InspectPaneTitleString", Culture); }
        }

        internal static string InspectPaneTitleDirtyString
        {
            get { return ResourceManager.GetString("InspectPaneTitleDirtyString", Culture); }
        }

        internal static string RunAddInspectionString
        {
            get { return ResourceManager.GetString("RunAddInspectionString", Culture); }
        }

        internal static string RunInspectionString
        {
            get { return ResourceManager.GetString("RunInspectionString", Culture); }
        }

        internal static string AddInspectionPointString
        {
            get { return ResourceManager.GetString("AddInspectionPointString", Culture); }
        }

        internal static string InspectionNotSupportedString
        {
            get { return ResourceManager.GetString("InspectionNotSupportedString", Culture); }
        }

        internal static string InspectionNoInput
        {
            get { return ResourceManager.GetString("InspectionNoInput", Culture); }
        }

        internal static string InspectionCaption
        {
            get { return ResourceManager.GetString("InspectionCaption", Culture); }
        }

        internal static string InspectionFailed
        {
            get { return ResourceManager.GetString("InspectionFailed", Culture); }
        }

        internal static string ProblemPreviewJob
        {
            get { return ResourceManager.GetString("ProblemPreviewJob", Culture); }
        }

        internal static string HelpRequestedMsg
        {
            get { return ResourceManager.GetString("HelpRequestedMsg", Culture); }
        }

        internal static string ClearInspectionLayoutWarnings
        {
            get { return ResourceManager.GetString("ClearInspectionLayoutWarnings", Culture); }
        }

        internal static string ClearInspectionLayoutTitle
        {
            get { return ResourceManager.GetString("ClearInspectionLayoutTitle", Culture); }
        }

        internal static string NoInpsectionDataString
        {
            get { return ResourceManager.GetString("NoInpsectionDataString", Culture); }
        }

        internal static string SelectFieldString
        {
            get { return ResourceManager.GetString("SelectFieldString", Culture); }
        }
    }
}
