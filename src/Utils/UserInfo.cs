using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace ralrinia.Utils
{
    /// <summary>
    /// 用户设置: a JSON object of strings in settings.json beside the program, written on each update.
    /// </summary>
    public class UserInfo
    {
        private static readonly string SettingsPath = Path.Combine(AppContext.BaseDirectory, "settings.json");

        private static Dictionary<string, string> settings;

        private static Dictionary<string, string> Settings
        {
            get
            {
                if (settings == null)
                {
                    settings = File.Exists(SettingsPath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(SettingsPath)) ?? new Dictionary<string, string>()
                        : new Dictionary<string, string>();
                }
                return settings;
            }
        }

        /// <summary>
        /// The stored value, or "" when the key is absent.
        /// </summary>
        public static string GetSettingString(string key)
        {
            return Settings.TryGetValue(key, out var value) && value != null ? value : "";
        }

        public static void UpdateSettingString(string key, string value)
        {
            Settings[key] = value;
            File.WriteAllText(SettingsPath, JsonConvert.SerializeObject(Settings, Formatting.Indented));
        }
    }
}
