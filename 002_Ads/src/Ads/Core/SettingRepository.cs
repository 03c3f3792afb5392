using System;
using System.IO;
using Newtonsoft.Json;

namespace Ads
{
    /// <summary>Reads and writes a setting as a JSON file.</summary>
    public class SettingRepository<T> where T : new()
    {
        /// <summary>The setting in the file; a new T when the file is missing or unreadable.</summary>
        public T GetSetting(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    var setting = JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
                    if (setting != null) return setting;
                }
            }
            catch (Exception)
            {
                // an unreadable file gives the default setting
            }
            return new T();
        }

        public void SaveSetting(T setting, string path)
        {
            var folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            File.WriteAllText(path, JsonConvert.SerializeObject(setting, Formatting.Indented));
        }
    }
}
