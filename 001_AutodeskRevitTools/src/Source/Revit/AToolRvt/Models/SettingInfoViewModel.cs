/*
 * Backs the settings dialog. It resolves the Autodesk folder from the saved JSON setting or the
 * default path, lists the Revit install folders found there into Revit, and saves the folder only
 * when that list is not empty. RvtInfoViewModel reads the same static PathSetting, so both classes
 * use the same folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MessageBox = System.Windows.MessageBox;

namespace TELRANOR;

public class SettingInfoViewModel : ViewModelBase
    {
        private string _folder;
        private string _revit;

        public string Folder
        {
            get { return _folder; }
            set
            {
                _folder = value;
                OnPropertyChanged(nameof(Folder));
            }
        }

        /// <summary>
        /// Holds a newline-separated list of matching folder names filled by GetRevits, and
        /// SaveSetting treats an empty value as no Revit found.
        /// </summary>
        public string Revit
        {
            get { return _revit; }
            set
            {
                _revit = value;
                OnPropertyChanged(nameof(Revit));
            }
        }

        public SettingRepository<SettingRvtInfo> Repository = new SettingRepository<SettingRvtInfo>();

        /// <summary>
        /// RvtInfoViewModel.GetRevitVersion reads the same settings file that these static paths
        /// point to.
        /// </summary>
        public static string FolderSetting = Path.Combine(new GDConstraint().SettingFolder, "RvtInfo");

        public static string PathSetting = Path.Combine(FolderSetting, "setting.json");
        /// <summary>
        /// An error while reading the setting or scanning is swallowed, leaving Folder and Revit as
        /// far as they got.
        /// </summary>
        public SettingInfoViewModel()
        {
            try
            {
                if (!File.Exists(PathSetting))
                {
                    Folder = @"C:\Program Files\Autodesk";
                }
                else
                {
                    SettingRvtInfo setting = Repository.GetSetting(PathSetting);
                    if (string.IsNullOrEmpty(setting.PathAutodesk))
                    {
                        Folder= @"C:\Program Files\Autodesk";
                    }
                    else
                    {
                        Folder= setting.PathAutodesk;
                    }
                }
                GetRevits();
            }
            catch 
            {
             
            }
        }

        /// <summary>
        /// Appends each folder name matching "Revit " plus four characters, followed by a newline.
        /// The first append works because concatenating a null string treats it as empty. Calling
        /// this again appends the same names a second time.
        /// </summary>
        internal void GetRevits()
        {
            try
            {
                List<string> folders = Directory.GetDirectories(Folder).ToList();
                if (folders.Any())
                {
                    foreach (string folder in folders)
                    {
                        DirectoryInfo directoryInfo = new DirectoryInfo(folder);
                        string folderName=directoryInfo.Name;
                        if (folderName.StartsWith("Revit ") && folderName.Length==10)
                        {
                            Revit += folderName + "\n";
                        }
                    }
                }
            }
            catch 
            {
              
            }
        }

        /// <summary>
        /// Returns false without saving when no Revit folder was found under Folder. Otherwise it
        /// creates the settings folder first so the save has somewhere to write, then stores
        /// Folder. Any exception also returns false.
        /// </summary>
        internal bool SaveSetting()
        {
            try
            {
                if (string.IsNullOrEmpty(Revit))
                {
                    MessageBox.Show("Không tìm thấy phiên bản Revit!\nVui lòng chọn đúng folder Autodesk.", "Thông báo!");
                    return false;
                }
                GDConstraint.CreateFolderIfNotExisted(FolderSetting);
                SettingRvtInfo setting = new SettingRvtInfo(Folder);
                Repository.SaveSetting(setting, PathSetting);
                return true;
            }
            catch 
            {
                return false;
            }
        }
    }
