using System.Drawing;
using System.Windows.Forms;
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;

namespace Elvizo.ESDCommonUI
{
    /// <summary>
    /// The user's preferences, kept in the user's settings; the places and sizes of the dialogs
    /// under their own prefix, so that ClearAll drops them alone.
    /// </summary>
    public class PreferencesRepository : IPreferencesRepository
    {
        private const string WarningLinkDisabledKey = "IsWarningLinkDisabled";

        private const string Prefix = "Preferences.";

        /// <summary>Whether links with warnings are drawn without the warning colour; false until set.</summary>
        public bool IsWarningLinkDisabled
        {
            get { return Settings.LoadBoolSetting(WarningLinkDisabledKey); }
        }

        public bool IsEmpty
        {
            get { return !Settings.ContainsSettings(Prefix); }
        }

        /// <summary>The saved place, or Point.Empty where none is saved.</summary>
        public Point GetLocation(string key)
        {
            string value = Settings.LoadSetting(Prefix + key + ".Location");
            return value == null ? Point.Empty : (Point)new PointConverter().ConvertFromInvariantString(value);
        }

        /// <summary>The saved size, or Size.Empty where none is saved.</summary>
        public Size GetSize(string key)
        {
            string value = Settings.LoadSetting(Prefix + key + ".Size");
            return value == null ? Size.Empty : (Size)new SizeConverter().ConvertFromInvariantString(value);
        }

        public FormWindowState GetFormWindowState(string key)
        {
            return (FormWindowState)Settings.LoadIntSetting(Prefix + key + ".WindowState", (int)FormWindowState.Normal);
        }

        public void Save(string key, Point location)
        {
            Settings.SaveSetting(Prefix + key + ".Location", new PointConverter().ConvertToInvariantString(location));
        }

        public void Save(string key, Size size)
        {
            Settings.SaveSetting(Prefix + key + ".Size", new SizeConverter().ConvertToInvariantString(size));
        }

        public void Save(string key, FormWindowState state)
        {
            Settings.SaveSetting(Prefix + key + ".WindowState", (int)state);
        }

        public void ClearAll()
        {
            Settings.DeleteSettings(Prefix);
        }
    }
}
