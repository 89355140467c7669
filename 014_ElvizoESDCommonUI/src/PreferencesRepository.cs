using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;

namespace Elvizo.ESDCommonUI
{
    /// <summary>
    /// The user's preferences, kept in the user's settings.
    /// </summary>
    public class PreferencesRepository : IPreferencesRepository
    {
        private const string WarningLinkDisabledKey = "IsWarningLinkDisabled";

        /// <summary>Whether links with warnings are drawn without the warning colour; false until set.</summary>
        public bool IsWarningLinkDisabled
        {
            get { return Settings.LoadBoolSetting(WarningLinkDisabledKey); }
        }
    }
}
