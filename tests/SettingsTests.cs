/*
 * Tests the static Settings store. A key never saved reports absent and loads as the supplied
 * default. Int, bool and string values are read back by their typed loaders. Values persist across
 * runs, so the test uses keys of its own.
 */
using Elvizo.IXNEDEX.EnterpriseServer.PlugInSDK.Base;
using Xunit;

namespace Elvizo.IXNEDEX.Tests
{
    /// <summary>The user's settings, kept in a file.</summary>
    public class SettingsTests
    {
        [Fact]
        public void SavedValuesAreReadBackAndMissingOnesGiveTheDefault()
        {
            const string key = "SettingsTestsKey";
            Assert.False(Settings.ContainsSetting("SettingsTestsNeverSaved"));
            Assert.Equal(7, Settings.LoadIntSetting("SettingsTestsNeverSaved", 7));

            Settings.SaveSetting(key, 42);
            Assert.Equal(42, Settings.LoadIntSetting(key, 7));
            Settings.SaveSetting(key + "b", true);
            Assert.True(Settings.LoadBoolSetting(key + "b"));
            Settings.SaveSetting(key, "text");
            Assert.Equal("text", Settings.LoadSetting(key, "default"));
            // The key now holds "text", which replaced 42, so the int loader falls back to the
            // default 7.
            Assert.Equal(7, Settings.LoadIntSetting(key, 7));
            Assert.True(Settings.ContainsSetting(key));
        }
    }
}
