/*
 * Keeps the list of Revit files the window shows, each with its open state and one launch entry
 * per Revit install folder. Files come in through startup arguments, the file picker or a drop. A
 * file that RvtInfoLib.IsFileLocked reports as locked is first copied to a fixed GUID name under
 * GDConstraint.DataGDTool, read through Revit.GetRevitFileInfo, and then the copy is deleted.
 * Reload marks every entry open or closed by the same lock check and rebuilds its launch entries,
 * and UpdateTitle counts those marks into CountFiles. Entries stay unique by DocId, and the
 * install folder comes from the saved setting or the default Autodesk folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace TELRANOR;

public class RvtInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the window title text, and UpdateTitle is the only method here that writes it.
        /// </summary>
        private string _countFiles;

        public string CountFiles
        {
            get { return _countFiles; }
            set
            {
                _countFiles = value;
                OnPropertyChanged(nameof(CountFiles));
            }
        }


        /// <summary>
        /// Holds every loaded file, unique by DocId. Reload sets each entry's Icon to "CheckCircle"
        /// or "CloseCircle", which UpdateTitle counts and UpdateRevitButton reads.
        /// </summary>
        public ObservableCollection<RvtInfoExtension> AllFileExtensions { get; set; } = new ObservableCollection<RvtInfoExtension>();


        public ObservableCollection<RvtInfoExtension> SelectedFiles { get;}
            = new ObservableCollection<RvtInfoExtension>();

        /// <summary>
        /// Scratch holder that each add or refresh rebuilds and then hands to a single entry, so
        /// after UpdateRevitButton it holds the last entry's list.
        /// </summary>
        public ObservableCollection<DataEntity> RevitVersions { get; set; } = new ObservableCollection<DataEntity>();
        /// <summary>
        /// Deletes any GUID copies still present before the first file is loaded, because File.Copy
        /// without overwrite throws when the target already exists.
        /// </summary>
        public RvtInfoViewModel(string[] eArgs)
        {
            MaterialDesignThemes.Wpf.DialogHost loading = new MaterialDesignThemes.Wpf.DialogHost();
            var loadingValue = loading.IsOpen;
            CheckGuidFile();
            DataWpf(eArgs);
        }
        
        

        /// <summary>
        /// Lists Revit install folders under the base folder and pairs each with a Revit.exe path,
        /// without checking that the exe exists. Any failure, such as a missing base folder,
        /// returns what was gathered so far, which may be an empty list.
        /// </summary>
        internal List<RevitExeExtension> GetRevitVersion()
        {
            List<RevitExeExtension> listRevits = new List<RevitExeExtension>();
            try
            {
                string basePath;
                // Uses the same fallback as SettingInfoViewModel: when there is no settings file
                // or PathAutodesk is empty, the default Autodesk folder is used.
                if (!File.Exists(SettingInfoViewModel.PathSetting))
                {
                    basePath = @"C:\Program Files\Autodesk";
                }
                else
                {
                    SettingRepository<SettingRvtInfo> repository= new SettingRepository<SettingRvtInfo>();
                    SettingRvtInfo setting = repository.GetSetting(SettingInfoViewModel.PathSetting);
                    if (string.IsNullOrEmpty(setting.PathAutodesk))
                    {
                        basePath = @"C:\Program Files\Autodesk";
                    }
                    else
                    {
                        basePath = setting.PathAutodesk;
                    }
                    
                }
                List<string> folders = Directory.GetDirectories(basePath).ToList();
                if (folders.Any())
                {
                    foreach (string folder in folders)
                    {
                        DirectoryInfo directoryInfo = new DirectoryInfo(folder);
                        string folderName = directoryInfo.Name;
                        // Keeps only names of exactly "Revit " plus four more characters (6 + 4 =
                        // 10), so a longer name such as "Revit Viewer" (12) is skipped.
                        if (folderName.StartsWith("Revit ") && folderName.Length==10)
                        {
                            try
                            {
                                RevitExeExtension revit = new RevitExeExtension();
                                revit.Name = folderName;
                                revit.PathExe = Path.Combine(basePath, folderName, "Revit.exe");
                                listRevits.Add(revit);
                            }
                            catch 
                            {
                                
                            }
                           
                        }
                    }
                }
                return listRevits;
            }
            catch 
            {
                return listRevits;
            }
        }

        /// <summary>
        /// Rebuilds every entry's launch list from the current install folders, for example after
        /// the settings dialog changes the base folder. The last DataEntity argument is true only
        /// for entries that Reload marked "CheckCircle".
        /// </summary>
        internal void UpdateRevitButton()
        {
            foreach (var file in AllFileExtensions)
            {
                RevitVersions = new ObservableCollection<DataEntity>(GetRevitVersion()
                                                   .Select(r => new DataEntity(r, file.RevitVersion, file.FilePath, false))
                                                   .ToList());
                if (file.Icon.Equals("CheckCircle"))
                {
                    RevitVersions = new ObservableCollection<DataEntity>(GetRevitVersion()
                                                       .Select(r =>
                                                           new DataEntity(r, file.RevitVersion, file.FilePath, true))
                                                       .ToList());
                }

                file.RevitVersions = RevitVersions;
            }
            OnPropertyChanged(nameof(AllFileExtensions));
        }
        
        /// <summary>
        /// Loads the first startup argument as a file path when there is one, then marks open
        /// states and sets the title. Any error is shown in a message box.
        /// </summary>
        internal void DataWpf(string[] eArgs)
        {
            try
            {
                if (eArgs != null && eArgs.Length != 0)
                {
                    FileInfo fileInfo = new FileInfo(eArgs[0]);
                    GetFile(fileInfo);
                }
                Reload();
                UpdateTitle();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

       

        /// <summary>
        /// Builds a title such as "ATool - Revit Info (2 Opened | 1 Closed)" by counting the Icon
        /// marks that Reload set.
        /// </summary>
        internal void UpdateTitle()
        {
            CountFiles = "ATool - Revit Info (" + AllFileExtensions.Count(f => f.Icon.Equals("CheckCircle"))
                + " Opened | " + AllFileExtensions.Count(f => f.Icon.Equals("CloseCircle"))
                + " Closed)";
            // Get the bytes of the string
            byte[] bytes = Encoding.Unicode.GetBytes(CountFiles);

            CountFiles = Encoding.Unicode.GetString(bytes);

        }

        /// <summary>
        /// Adds each file picked in the dialog. A failure on one path is swallowed so the other
        /// files still load, and any GUID copy left by that failure is deleted by CheckGuidFile on
        /// the next Reload.
        /// </summary>
        internal void GetFiles()
        {
            var files = OfficeUtils.GetListPathDialog("ATool - Chọn Files", "Revit Files|*.rvt;*.rfa;*.rte");
            if (files != null && files.Any())
            {

                foreach (var path in files)
                {
                    try
                    {
                        string originalPath = path;
                        FileInfo fileInfo = new FileInfo(path);
                        string copyPath = path;
                        bool checkCopy = false;
                        // Reads a locked file from a copy instead. The copy's attributes are reset
                        // to Normal so that a read-only source still gives a copy that can be
                        // deleted afterwards.
                        if (RvtInfoLib.IsFileLocked(path))
                        {
                            string guidPath = Path.Combine(GDConstraint.DataGDTool, "GUID" + fileInfo.Extension);
                            File.Copy(path, guidPath);
                            File.SetAttributes(guidPath, FileAttributes.Normal);
                            copyPath = guidPath;
                            checkCopy = true;
                        }

                        RevitFile revitFile = Revit.GetRevitFileInfo(copyPath);
                        // Skips a file whose Guid is already listed, so adding the same file twice
                        // keeps a single row.
                        if (!AllFileExtensions.Any(f => f.DocId.Equals(revitFile.Guid)))
                        {
                            RevitVersions = new ObservableCollection<DataEntity>(GetRevitVersion()
                                            .Select(r => new DataEntity(r, revitFile.Version, revitFile.FullPath, false))
                                            .ToList());

                            // For a copy, the name and path come from the original file, so later
                            // lock checks and launches target the real file and not the deleted
                            // GUID copy.
                            if (checkCopy)
                            {
                                RvtInfoExtension extension = new RvtInfoExtension(revitFile.Guid, Path.GetFileName(originalPath), originalPath,revitFile.Version, revitFile.Worksharing, false,RevitVersions);
                                AllFileExtensions.Add(extension);
                            }
                            else
                            {
                                RvtInfoExtension extension = new RvtInfoExtension(revitFile.Guid, revitFile.FilenameExt, revitFile.FullPath, revitFile.Version, revitFile.Worksharing, false,RevitVersions);
                                AllFileExtensions.Add(extension);
                            }
                        }
                        if (checkCopy)
                        {
                            File.SetAttributes(copyPath, FileAttributes.Normal);
                            File.Delete(copyPath);
                        }
                    }
                    catch
                    {

                    }
                }
                // Reload replaces the launch lists built above with lists based on each entry's
                // FilePath and open state.
                Reload();
                UpdateTitle();
            }
        }
        /// <summary>
        /// Does the same work as one pass of the GetFiles loop and is used for startup arguments
        /// and drops, whose callers run Reload afterwards. Any exception is swallowed, so a bad
        /// path adds nothing.
        /// </summary>
        internal void GetFile(FileInfo fileInfo)
        {
            try
            {
                string copyPath = fileInfo.FullName;
                string originalPath = fileInfo.FullName;
                bool checkCopy=false;
                if (RvtInfoLib.IsFileLocked(fileInfo.FullName))
                {

                    string guidPath = Path.Combine(GDConstraint.DataGDTool, "GUID" + fileInfo.Extension);
                    File.Copy(fileInfo.FullName, guidPath);
                    File.SetAttributes(guidPath, FileAttributes.Normal);
                    copyPath = guidPath;
                    checkCopy = true;
                }

                RevitFile revitFile = Revit.GetRevitFileInfo(copyPath);
                
                if (!AllFileExtensions.Any(f => f.DocId.Equals(revitFile.Guid)))
                {
                    RevitVersions = new ObservableCollection<DataEntity>(GetRevitVersion()
                                        .Select(r => new DataEntity(r, revitFile.Version, revitFile.FullPath, false))
                                        .ToList());

                    if (checkCopy)
                    {
                        RvtInfoExtension extension = new RvtInfoExtension(revitFile.Guid, Path.GetFileName(originalPath), originalPath, revitFile.Version, revitFile.Worksharing, false, RevitVersions);
                        AllFileExtensions.Add(extension);
                    }
                    else
                    {
                        RvtInfoExtension extension = new RvtInfoExtension(revitFile.Guid, revitFile.FilenameExt, revitFile.FullPath, revitFile.Version, revitFile.Worksharing, false, RevitVersions);
                        AllFileExtensions.Add(extension);
                    }
                }
                if (checkCopy)
                {
                    File.SetAttributes(copyPath, FileAttributes.Normal);
                    File.Delete(copyPath);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Deletes the fixed-name temporary copies made by GetFile and GetFiles, one name per
        /// accepted extension, and ignores any copy that cannot be deleted.
        /// </summary>
        internal void CheckGuidFile()
        {
            List<string> guids = new List<string>() { "GUID.rvt", "GUID.rfa", "GUID.rte" };
            foreach (string guid in guids)
            {
                try
                {
                    string guidPath = Path.Combine(GDConstraint.DataGDTool, guid);
                    if (File.Exists(guidPath))
                    {
                        File.SetAttributes(guidPath, FileAttributes.Normal);
                        File.Delete(guidPath);
                    }

                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Refreshes the open state of every entry. A file that IsFileLocked reports as locked gets
        /// the green "CheckCircle" mark and any other file gets the red "CloseCircle" mark, and its
        /// launch list is rebuilt with the matching flag. GetRevitVersion runs once per entry, so
        /// the install folder is rescanned for each file.
        /// </summary>
        internal void Reload()
        {
            try
            {
                CheckGuidFile();
                if (AllFileExtensions.Any())
                {
                    foreach (var file in AllFileExtensions)
                    {
                        if (RvtInfoLib.IsFileLocked(file.FilePath))
                        {
                            file.IsOpenString = "Đang mở";
                            file.Color = "Green";
                            file.Icon = "CheckCircle";
                            file.RevitVersions = new ObservableCollection<DataEntity>(GetRevitVersion()
                                                                .Select(r =>
                                                                    new DataEntity(r, file.RevitVersion, file.FilePath, true))
                                                                .ToList());
                        }
                        else
                        {
                            file.IsOpenString = "Chưa mở";
                            file.Color = "Red";
                            file.Icon = "CloseCircle";
                            file.RevitVersions = new ObservableCollection<DataEntity>(GetRevitVersion()
                                                                .Select(r =>
                                                                    new DataEntity(r, file.RevitVersion, file.FilePath, false))
                                                                .ToList());
                        }
                       
                    }
                }
                UpdateTitle();
            }
            catch
            {

            }
        }

        
    }
