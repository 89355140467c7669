using System.Windows.Forms;
using UserSettings = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base.Settings;

namespace Elvizo.IXNEDEX.Common.Applications.Dataflows.Inspection.Properties
{
    /// <summary>
    /// The Data inspection pane's user settings, kept in the user's settings file: how its two
    /// grids are split and how their records are viewed. The grids are side by side, in rows,
    /// until the user chooses otherwise.
    /// </summary>
    internal sealed class Settings
    {
        private static readonly Settings defaultInstance = new Settings();

        private Settings()
        {
            InspectionControl_splitHorizontal = Load("InspectionControl_splitHorizontal", CheckState.Unchecked);
            InspectionControl_splitVertical = Load("InspectionControl_splitVertical", CheckState.Checked);
            InspectionControl_viewHorizontal = Load("InspectionControl_viewHorizontal", CheckState.Checked);
            InspectionControl_viewVertical = Load("InspectionControl_viewVertical", CheckState.Unchecked);
        }

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        public CheckState InspectionControl_splitHorizontal { get; set; }

        public CheckState InspectionControl_splitVertical { get; set; }

        public CheckState InspectionControl_viewHorizontal { get; set; }

        public CheckState InspectionControl_viewVertical { get; set; }

        public void Save()
        {
            UserSettings.SaveSetting("InspectionControl_splitHorizontal", (int)InspectionControl_splitHorizontal);
            UserSettings.SaveSetting("InspectionControl_splitVertical", (int)InspectionControl_splitVertical);
            UserSettings.SaveSetting("InspectionControl_viewHorizontal", (int)InspectionControl_viewHorizontal);
            UserSettings.SaveSetting("InspectionControl_viewVertical", (int)InspectionControl_viewVertical);
        }

        private static CheckState Load(string key, CheckState defaultValue)
        {
            return (CheckState)UserSettings.LoadIntSetting(key, (int)defaultValue);
        }
    }
}
