/*
 * Checks that values set through SettingsRW's static properties are persisted: after
 * Settings.Default, looked up by name through reflection, reloads from storage, the properties
 * return what was set.
 */
using System.Configuration;
using Settings53;
using Xunit;

namespace Tests.Settings53
{
    public class SettingsRWTests
    {
        [Fact]
        public void ValueSetIsSavedAndReadBack()
        {
            // TickCount makes the version differ from earlier runs, and the flag is inverted, so
            // an old stored value cannot pass.
            string version = "5.3." + System.Environment.TickCount;
            bool embed = !SettingsRW.EmbedSWFileInMph;
            SettingsRW.LastLoadedVersion = version;
            SettingsRW.EmbedSWFileInMph = embed;

            var settings = (ApplicationSettingsBase)typeof(SettingsRW).Assembly.GetType("Settings53.Properties.Settings").GetProperty("Default").GetValue(null);
            settings.Reload();
            Assert.Equal(version, SettingsRW.LastLoadedVersion);
            Assert.Equal(embed, SettingsRW.EmbedSWFileInMph);
        }
    }
}
