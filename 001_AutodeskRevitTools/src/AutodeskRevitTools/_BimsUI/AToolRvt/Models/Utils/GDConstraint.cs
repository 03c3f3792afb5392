using System;
using System.IO;
using System.Reflection;

namespace TELRANOR
{
    /// <summary>Folders used by AToolRvt.</summary>
    public class GDConstraint
    {
        /// <summary>The folder holding AToolRvt.exe.</summary>
        public string DllFolder { get; } = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        /// <summary>Holds ATool16px.ico.</summary>
        public string ImageFolder => Path.Combine(DllFolder, "Images");

        /// <summary>Root of the settings (RvtInfo\setting.json).</summary>
        public string SettingFolder { get; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ATool");

        /// <summary>Scratch folder for copies of files that are open; it exists once read.</summary>
        public static string DataGDTool
        {
            get
            {
                var folder = Path.Combine(Path.GetTempPath(), "ATool", "Data");
                CreateFolderIfNotExisted(folder);
                return folder;
            }
        }

        public static void CreateFolderIfNotExisted(string path)
        {
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
        }
    }
}
