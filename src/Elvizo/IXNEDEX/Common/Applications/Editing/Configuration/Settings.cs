using UserSettings = Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base.Settings;

namespace Elvizo.IXNEDEX.Common.Applications.Editing.Configuration
{
    /// <summary>
    /// The flow editors' user settings, kept in the user's settings file: the folder that the
    /// last export went to.
    /// </summary>
    public sealed class Settings
    {
        private const string DefaultPathKey = "EditingDefaultPath";
        private static readonly Settings defaultInstance = new Settings();

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        public string DefaultPath { get; set; }

        public void Reload()
        {
            DefaultPath = UserSettings.LoadSetting(DefaultPathKey, string.Empty);
        }

        public void Save()
        {
            UserSettings.SaveSetting(DefaultPathKey, DefaultPath ?? string.Empty);
        }
    }
}
