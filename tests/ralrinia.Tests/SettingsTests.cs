/*
 * Checks UserInfo's setting store: an unwritten key reads as an empty string, and an updated value
 * is read back and found in settings.json.
 */
using System;
using System.IO;
using ralrinia.Utils;
using Xunit;

namespace ralrinia.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void AbsentKeyGivesEmptyAndAWrittenValueIsReadBackAndKeptInTheFile()
        {
            Assert.Equal("", UserInfo.GetSettingString("neverWrittenKey"));

            UserInfo.UpdateSettingString("telephone", "13800138000");

            Assert.Equal("13800138000", UserInfo.GetSettingString("telephone"));
            // The expected text has a space after the colon, so it matches only that JSON layout.
            Assert.Contains("\"telephone\": \"13800138000\"", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json")));
        }
    }
}
