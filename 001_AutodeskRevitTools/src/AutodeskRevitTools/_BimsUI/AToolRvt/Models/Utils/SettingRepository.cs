using System.IO;
using Newtonsoft.Json;

namespace TELRANOR
{
    /// <summary>Reads and writes a setting as a JSON file.</summary>
    public class SettingRepository<T> where T : new()
    {
        public T GetSetting(string path)
        {
            if (!File.Exists(path)) return new T();
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) ?? new T();
        }

        public void SaveSetting(T setting, string path)
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(setting, Formatting.Indented));
        }
    }
}
