using System;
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
            string key = "Test" + Guid.NewGuid().ToString("N");
            Assert.False(Settings.ContainsSetting(key));
            Assert.Equal(7, Settings.LoadIntSetting(key, 7));

            Settings.SaveSetting(key, 42);
            Assert.Equal(42, Settings.LoadIntSetting(key, 7));
            Settings.SaveSetting(key + "b", true);
            Assert.True(Settings.LoadBoolSetting(key + "b"));
            Settings.SaveSetting(key, "text");
            Assert.Equal("text", Settings.LoadSetting(key, "default"));
            Assert.Equal(7, Settings.LoadIntSetting(key, 7));
            Assert.True(Settings.ContainsSetting(key));
        }
    }
}
