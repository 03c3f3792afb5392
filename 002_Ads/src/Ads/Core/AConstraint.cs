using System;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Ads
{
    /// <summary>Folders, window icon, constant texts and the signed-in user of the add-in.</summary>
    public class AConstraint
    {
        private readonly string _revitVersion;

        public AConstraint()
        {
        }

        /// <param name="revitVersion">Revit version number ("2025"); null: the version of the Revit that runs.</param>
        public AConstraint(string revitVersion)
        {
            _revitVersion = revitVersion;
        }

        private static string DllFolder => Path.GetDirectoryName(typeof(AConstraint).Assembly.Location);

        private static string AppDataFolder =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ATool");

        /// <summary>%AppData%\ATool: the settings of the tools.</summary>
        public string SettingFolder => AppDataFolder;

        /// <summary>%AppData%\ATool\Data: the account data.</summary>
        public static string DataATool => Path.Combine(AppDataFolder, "Data");

        /// <summary>Resources beside Ads.dll (Languages, Image, Families, Dynamo…).</summary>
        public string ResourcesFolder => Path.Combine(DllFolder, "Resources");

        /// <summary>Images of the windows; a business theme points it elsewhere.</summary>
        public string ImageFolder { get; set; } = Path.Combine(DllFolder, "Resources", "Image");

        /// <summary>ATool16px.ico of ImageFolder, or null when it is missing or unreadable.</summary>
        public ImageSource IconWindow
        {
            get
            {
                try
                {
                    var path = Path.Combine(ImageFolder, "ATool16px.ico");
                    return File.Exists(path)
                        ? BitmapFrame.Create(new Uri(path), BitmapCreateOptions.None, BitmapCacheOption.OnLoad)
                        : null;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public string ShareParameterPath => Path.Combine(SettingFolder, "SharedParameters.txt");

        public string PathRibbonSetting => Path.Combine(ResourcesFolder, "RibbonSetting.xml");

        public string PathRibbonSettingOnline => Path.Combine(SettingFolder, "RibbonSettingOnline.xml");

        public string FastViewTitle => "ATool - Fast View";

        public string FastViewName => "Fast View";

        public string Error => "Error: ";

        /// <summary>The folder where the Revit installs are looked for.</summary>
        public string RvtFileName => @"C:\Program Files\Autodesk";

        /// <summary>The folder holding AToolRvt.exe.</summary>
        public string RevitInfo => DllFolder;

        /// <summary>"2025" for Revit 2025 (RevitAPI 25.x); "" when no RevitAPI is loaded.</summary>
        public string RevitVersion
        {
            get
            {
                if (_revitVersion != null) return _revitVersion;
                var api = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "RevitAPI");
                var major = api?.GetName().Version.Major ?? 0;
                return major > 0 ? (2000 + major).ToString() : "";
            }
        }

        public static string AminEmail => "admin@localhost";

        /// <summary>The sign-in file; nobody is signed in while it is missing.</summary>
        public static string PathSettingLogin => Path.Combine(DataATool, "ATool.account.json");

        public static SignInSetting GetSignInSetting()
        {
            return new SettingRepository<SignInSetting>().GetSetting(PathSettingLogin);
        }

        public static bool IsSignedIn()
        {
            return !string.IsNullOrEmpty(GetSignInSetting().Email);
        }

        /// <summary>A field of the signed-in user; "" when unknown.</summary>
        public static string GetInfo(InfoEnum info)
        {
            var setting = GetSignInSetting();
            switch (info)
            {
                case InfoEnum.Email: return setting.Email ?? "";
                case InfoEnum.UserName: return setting.Name ?? "";
                case InfoEnum.Phone: return setting.Phone ?? "";
                default: return "";
            }
        }

        public static string GetValueInfo(InfoEnum info)
        {
            return GetInfo(info);
        }
    }
}
