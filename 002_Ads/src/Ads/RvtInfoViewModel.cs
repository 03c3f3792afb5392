using System;
using System.Collections.ObjectModel;
using System.IO;
using Autodesk.Revit.UI;
using RevitFileReader = TELRANOR.Revit;

namespace Ads
{
    /// <summary>
    /// The Revit file manager started from Revit (RvtInfoCmd → RvtInfoWindow): one row a Revit file with its version,
    /// worksharing, size and open state, and one button a "Revit YYYY" installed in the Autodesk folder of the settings.
    /// The file header is read by AToolRvt's <see cref="TELRANOR.Revit.GetRevitFileInfo"/>.
    /// </summary>
    public class RvtInfoViewModel : ViewModelBase
    {
        private string _countFiles;

        /// <summary>The list starts empty: files come from the file dialog or are dropped on the window.</summary>
        public RvtInfoViewModel(ExternalCommandData commandData)
        {
            RefreshListView();
        }

        /// <summary>The window title with the number of listed files.</summary>
        public string CountFiles
        {
            get => _countFiles;
            set
            {
                _countFiles = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<RvtInfoExtension> AllFileExtensions { get; } = new ObservableCollection<RvtInfoExtension>();

        /// <summary>Adds the Revit files chosen in a file dialog.</summary>
        internal void ShowSelectedFiles()
        {
            var files = OfficeUtils.GetListPathDialog("ATool - Revit files", "Revit files|*.rvt;*.rfa;*.rft");
            if (files == null) return;
            foreach (var path in files) GetInfoFromFiles(new FileInfo(path));
            RefreshListView();
        }

        /// <summary>
        /// Adds a row for a Revit file whose document GUID is not listed yet; a file that is no Revit file is left out.
        /// A file open in Revit is locked: its header is read from a copy.
        /// </summary>
        internal void GetInfoFromFiles(FileInfo fileInfo)
        {
            var isOpen = RvtInfoLib.IsFileLocked(fileInfo.FullName);
            var readPath = isOpen ? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + fileInfo.Extension) : fileInfo.FullName;
            try
            {
                if (isOpen) File.Copy(fileInfo.FullName, readPath);
                var file = RevitFileReader.GetRevitFileInfo(readPath);
                if (AllFileExtensions.Any(f => f.DocId == file.Guid)) return;
                AllFileExtensions.Add(new RvtInfoExtension(file.Guid, fileInfo.Name, fileInfo.FullName, file.Version,
                    file.Worksharing, isOpen, RevitButtons(file.Version, fileInfo.FullName, isOpen)));
            }
            catch (Exception)
            {
                // not a Revit file, or not readable
            }
            finally
            {
                if (isOpen && File.Exists(readPath)) File.Delete(readPath);
            }
        }

        /// <summary>Checks again which files are open and which Revit versions are installed, row by row.</summary>
        internal void ReloadListInFolder()
        {
            for (var i = 0; i < AllFileExtensions.Count; i++)
            {
                var f = AllFileExtensions[i];
                var isOpen = RvtInfoLib.IsFileLocked(f.FilePath);
                try
                {
                    AllFileExtensions[i] = new RvtInfoExtension(f.DocId, f.FileName, f.FilePath, f.RevitVersion, f.WorkSharing,
                        isOpen, RevitButtons(f.RevitVersion, f.FilePath, isOpen));
                }
                catch (Exception)
                {
                    // a file moved away keeps its row as it was
                }
            }
            RefreshListView();
        }

        /// <summary>After the settings: the version buttons of the Autodesk folder now set.</summary>
        internal void CurrentFilter() => ReloadListInFolder();

        internal void RefreshListView()
        {
            CountFiles = "ATool - Revit Info (" + AllFileExtensions.Count + " files)";
        }

        private static ObservableCollection<DataEntity> RevitButtons(string version, string path, bool isOpen) =>
            new ObservableCollection<DataEntity>(InstalledRevits().Select(r => new DataEntity(r, version, path, isOpen)));

        /// <summary>The "Revit YYYY" folders of the Autodesk folder of the settings.</summary>
        private static List<RevitExeExtension> InstalledRevits()
        {
            var folder = SettingInfoViewModel.AutodeskFolder;
            if (!Directory.Exists(folder)) return new List<RevitExeExtension>();
            return Directory.GetDirectories(folder).Select(Path.GetFileName)
                .Where(name => name.StartsWith("Revit ") && name.Length == 10 && int.TryParse(name.Substring(6), out _))
                .Select(name => new RevitExeExtension { Name = name, PathExe = Path.Combine(folder, name, "Revit.exe") })
                .ToList();
        }
    }
}
