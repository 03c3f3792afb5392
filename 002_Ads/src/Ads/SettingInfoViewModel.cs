using System;
using System.IO;

namespace Ads
{
    /// <summary>
    /// The settings of the Revit file manager (SettingInfoWindow): the Autodesk folder that holds the Revit installs,
    /// kept in %AppData%\ATool\RvtInfo\setting.json.
    /// </summary>
    public class SettingInfoViewModel : ViewModelBase
    {
        private string _folder;
        private string _revit;
        private bool _revitFound;

        public SettingInfoViewModel()
        {
            Folder = AutodeskFolder;
            Revit = "Revit " + new AConstraint().RevitVersion;
            CheckFolderChange();
        }

        public static string PathSetting => Path.Combine(new AConstraint().SettingFolder, "RvtInfo", "setting.json");

        /// <summary>The saved Autodesk folder, else the default one.</summary>
        internal static string AutodeskFolder
        {
            get
            {
                var saved = new SettingRepository<SettingRvtInfo>().GetSetting(PathSetting).PathAutodesk;
                return string.IsNullOrEmpty(saved) ? new AConstraint().RvtFileName : saved;
            }
        }

        public string Folder
        {
            get => _folder;
            set
            {
                _folder = value;
                OnPropertyChanged();
            }
        }

        /// <summary>The Revit install looked for in <see cref="Folder"/>: "Revit 2025".</summary>
        public string Revit
        {
            get => _revit;
            set
            {
                _revit = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Whether <see cref="Folder"/> holds <see cref="Revit"/>: only such a folder is saved.</summary>
        public bool RevitFound
        {
            get => _revitFound;
            set
            {
                _revitFound = value;
                OnPropertyChanged();
            }
        }

        internal void CheckFolderChange()
        {
            try
            {
                RevitFound = Directory.Exists(Path.Combine(Folder, Revit));
            }
            catch (Exception)
            {
                RevitFound = false; // no folder or not a path
            }
        }

        /// <summary>Saves the folder when it holds the Revit install; false (nothing saved) otherwise.</summary>
        internal bool SaveInfo()
        {
            CheckFolderChange();
            if (!RevitFound) return false;
            new SettingRepository<SettingRvtInfo>().SaveSetting(new SettingRvtInfo(Folder), PathSetting);
            return true;
        }
    }
}
