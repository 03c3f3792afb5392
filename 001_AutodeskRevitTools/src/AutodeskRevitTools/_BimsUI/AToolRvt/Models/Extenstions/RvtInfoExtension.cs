/*
 * A bindable record that describes one Revit file for display: its id, name, path, folder,
 * version, worksharing text, formatted size, open-state label with colour and icon, and the Revit
 * executables offered for it. Every property setter raises a change notification. The first
 * constructor reads the file on disk to get its size and folder. The second copies an existing
 * entry under a new name and path.
 */
using System.Collections.ObjectModel;
using System.IO;

namespace TELRANOR
{
    public class RvtInfoExtension : ViewModelBase
    {
        private string _fileName;
        private string _filePath;
        private string _revitVersion;
        private string _workSharing;
        private string _docId;
        private string _isOpenString;
        private string _icon;
        private string _color;
        private string _folderPath;
        /// <summary>
        /// The executables built as DataEntity items; entries made through the second constructor
        /// share this same collection instance.
        /// </summary>
        private ObservableCollection<DataEntity> _revitVersions;
        /// <summary>
        /// Size as display text with a unit suffix, not as a byte count.
        /// </summary>
        private string _size;

        public string FileName
        {
            get => _fileName;
            set
            {
                _fileName = value; 
                OnPropertyChanged(nameof(FileName));
            }
        }
        public string FilePath {
            get => _filePath;
            set
            {
                _filePath = value; 
                OnPropertyChanged(nameof(FilePath));
            }
        }
        public string FolderPath {
            get => _folderPath;
            set
            {
                _folderPath = value; 
                OnPropertyChanged(nameof(FolderPath));
            }
        }
        public string RevitVersion {
            get => _revitVersion;
            set
            {
                _revitVersion = value; 
                OnPropertyChanged(nameof(RevitVersion));
            }
        }
        public string WorkSharing {
            get => _workSharing;
            set
            {
                _workSharing = value; 
                OnPropertyChanged(nameof(WorkSharing));
            }
        }
        public string DocId {
            get => _docId;
            set
            {
                _docId = value; 
                OnPropertyChanged(nameof(DocId));
            }
        }
        public string IsOpenString
        {
            get => _isOpenString;
            set
            {
                _isOpenString = value; 
                OnPropertyChanged(nameof(IsOpenString));
            }
        }
        public string Color
        {
            get => _color;
            set
            {
                _color = value; 
                OnPropertyChanged(nameof(Color));
            }
        }

        public string Icon
        {
            get => _icon;
            set
            {
                _icon = value; 
                OnPropertyChanged(nameof(Icon));
            }
        }
        public string Size
        {
            get => _size;
            set
            {
                _size = value; 
                OnPropertyChanged(nameof(Size));
            }
        }
        public ObservableCollection<DataEntity> RevitVersions { 
            get => _revitVersions;
            set
            {
                _revitVersions = value; 
                OnPropertyChanged(nameof(RevitVersions));
            }
        }
        
        /// <summary>
        /// Builds an entry from a file on disk. The file must exist, because FileInfo.Length throws
        /// FileNotFoundException otherwise.
        /// </summary>
        public RvtInfoExtension(string docId, string fileName, string filePath, string version, string workSharing, bool isOpen, ObservableCollection<DataEntity> revitVersions)
        {
            RevitVersions = revitVersions;
            DocId = docId;
            FileName = fileName;
            FilePath = filePath;
            var fileInfo = new FileInfo(FilePath);
            FolderPath = fileInfo.Directory?.FullName;
            var size = (double)fileInfo.Length;
            // 1.073741824e+9 is 1024³ bytes. Files up to that size are shown in Mb and larger ones
            // in Gb: e.g. a 500,000,000-byte file takes the Mb branch and a 2,000,000,000-byte
            // file takes the Gb branch.
            if (size <= 1.073741824e+9)
            {
                Size = GDUnitUtils.ToSize(size, GDUnitUtils.SizeUnits.Mb) + " Mb";
            }
            else
            {
                Size = GDUnitUtils.ToSize(size, GDUnitUtils.SizeUnits.Gb) + " Gb";
            }
            RevitVersion = version;
            WorkSharing = workSharing;
            // isOpen selects the label, colour name and icon name together, so the three always
            // match each other.
            if (isOpen)
            {
                IsOpenString = "Đang mở";
                Color = "Green";
                Icon = "CheckCircle";
            }
            else
            {
                IsOpenString = "Chưa mở";
                Color = "Red";
                Icon = "CloseCircle";
            }
        }
        
        
        
        /// <summary>
        /// Copies every display value from currentExtension except FileName, FilePath and
        /// FolderPath, which come from the new path. Size is not recomputed, so it stays the old
        /// entry's value, and RevitVersions is the same collection instance.
        /// </summary>
        public RvtInfoExtension(RvtInfoExtension currentExtension, string fileName, string filePath)
        {
            RevitVersions = currentExtension.RevitVersions;
            DocId = currentExtension.DocId;
            FileName = fileName;
            FilePath = filePath;
            var fileInfo = new FileInfo(FilePath);
            FolderPath = fileInfo.Directory?.FullName;
            Size = currentExtension.Size;
            RevitVersion = currentExtension.RevitVersion;
            WorkSharing = currentExtension.WorkSharing;
            IsOpenString = currentExtension.IsOpenString;
            Color = currentExtension.Color;
            Icon = currentExtension.Icon;
        }
    }
}
