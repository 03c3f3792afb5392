/*
 * Bindable record of one Revit file, with every property raising a change notification under its
 * name. The first constructor reads the file from disk to derive its folder and a size label, and
 * picks label, colour and icon strings from its open state. The second copies everything from an
 * existing record except the name and path, and only recomputes the folder.
 */
using System.Collections.ObjectModel;
using System.IO;
using Autodesk.Revit.DB.Structure;

namespace Ads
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
        /// The installation rows shown for this file.
        /// </summary>
        private ObservableCollection<DataEntity> _revitVersions;
        private string _size;
        public string FileName
        {
            get => _fileName;
            set
            {
                _fileName = value;
                OnPropertyChanged(EncodeHelper.Base64DecryptFromString("RmlsZU5hbWU="));
            }
        }

        public string FilePath
        {
            get => _filePath;
            set
            {
                _filePath = value;
                OnPropertyChanged(EncodeHelper.Base64DecryptFromString("RmlsZVBhdGg="));
            }
        }
        public string FolderPath
        {
            get => _folderPath;
            set
            {
                _folderPath = value;
                OnPropertyChanged(EncodeHelper.Base64DecryptFromString("Rm9sZGVyUGF0aA=="));
            }
        }
        public string RevitVersion
        {
            get => _revitVersion;
            set
            {
                _revitVersion = value;
                OnPropertyChanged(EncodeHelper.Base64DecryptFromString("UmV2aXRWZXJzaW9u"));
            }
        }

        public string WorkSharing
        {
            get => _workSharing;
            set
            {
                _workSharing = value;
                OnPropertyChanged(EncodeHelper.Base64DecryptFromString("V29ya1NoYXJpbmc="));
            }
        }

        public string DocId
        {
            get => _docId;
            set
            {
                _docId = value;
                OnPropertyChanged(EncodeHelper.Base64DecryptFromString("RG9jSWQ="));
            }
        }

        public string IsOpenString
        {
            get => _isOpenString;
            set
            {
                _isOpenString = value;
                OnPropertyChanged(EncodeHelper.Base64DecryptFromString("SXNPcGVuU3RyaW5n"));
            }
        }
        public string Color
        {
            get => _color;
            set
            {
                _color = value;
                OnPropertyChanged(EncodeHelper.Base64DecryptFromString("Q29sb3I="));
            }
        }

        public string Icon
        {
            get => _icon;
            set
            {
                _icon = value;
                OnPropertyChanged(EncodeHelper.Base64DecryptFromString("SWNvbg=="));
            }
        }

        public string Size
        {
            get => _size;
            set
            {
                _size = value;
                OnPropertyChanged(EncodeHelper.Base64DecryptFromString("U2l6ZQ=="));
            }
        }
        public ObservableCollection<DataEntity> RevitVersions
        {
            get => _revitVersions;
            set
            {
                _revitVersions = value;
                OnPropertyChanged(EncodeHelper.Base64DecryptFromString("UmV2aXRWZXJzaW9ucw=="));
            }
        }
        
        /// <summary>
        /// Builds the record from values read elsewhere plus the file on disk.
        /// </summary>
        public RvtInfoExtension(string docId, string fileName, string filePath, string version, string workSharing, bool isOpen, ObservableCollection<DataEntity> revitVersions)
        {
            RevitVersions = revitVersions;
            DocId = docId;
            FileName = fileName;
            FilePath = filePath;
            // Creating FileInfo needs no file, but reading Length below throws
            // FileNotFoundException when the file is missing.
            FileInfo info=new FileInfo(FilePath);
            FolderPath = info.Directory?.FullName;
            double leng = info.Length;
            // 1073741824 bytes is 1024^3: files up to and including that size are labelled in MB
            // and larger ones in GB, e.g. 1500000000 bytes takes the GB branch.
            if (leng<= 1073741824)
            {
                Size = AUnitUtils.ToSize(leng, AUnitUtils.SizeUnits.Mb).ToString() + EncodeHelper.Base64DecryptFromString("IE1C");
            }
            else
            {
                Size = AUnitUtils.ToSize(leng, AUnitUtils.SizeUnits.Gb).ToString() + EncodeHelper.Base64DecryptFromString("IEdC");

            }
            RevitVersion = version;
            WorkSharing = workSharing;
            // The open state chooses one of two sets of label, colour and icon name strings.
            if (isOpen)
            {
                IsOpenString = EncodeHelper.Base64DecryptFromString("SOG7pyB0aOG7kw==");
                Color = EncodeHelper.Base64DecryptFromString("I0UwODMwQg==");
                Icon = EncodeHelper.Base64DecryptFromString("VGljazE=");
            }
            else
            {
                IsOpenString = EncodeHelper.Base64DecryptFromString("TeG7nyBsYWk=");
                Color = EncodeHelper.Base64DecryptFromString("IzM1ODQ5ZQ==");
                Icon = EncodeHelper.Base64DecryptFromString("Q2xvc2U=");
            }
        }
        /// <summary>
        /// Copy for a renamed or moved file: the size is copied rather than read, so the new path
        /// need not exist yet.
        /// </summary>
        public RvtInfoExtension(RvtInfoExtension currentExtension, string fileName, string filePath)
        {
            // Assigns the same collection instance, so both records share one list of installation
            // rows.
            RevitVersions = currentExtension.RevitVersions;
            DocId = currentExtension.DocId;
            FileName = fileName;
            FilePath = filePath;
             FileInfo info=new FileInfo(FilePath);
            // Only the folder is derived from the new path.
            FolderPath = info.Directory?.FullName;
            Size = currentExtension.Size;
            RevitVersion = currentExtension.RevitVersion;
            WorkSharing = currentExtension.WorkSharing;
            IsOpenString = currentExtension.IsOpenString;
            Color = currentExtension.Color;
            Icon = currentExtension.Icon;
        }
    }
}
