/*
 * Bindable rename entry for one file. CurrentName and NewName raise change notifications; the
 * path, folder and extension come from a file path. Either constructor fills those only when a
 * path is present and otherwise keeps just the linked RvtInfoExtension.
 */
using System.IO;

namespace Ads
{
    public class RenameInfoExtension : ViewModelBase
    {
        private string _currentName;
        private string _newName;
        public string CurrentName
        {
            get => _currentName;
            set
            {
                _currentName = value;
                OnPropertyChanged(EncodeHelper.Base64DecryptFromString("Q3VycmVudE5hbWU="));
            }
        }

        public string NewName
        {
            get => _newName;
            set
            {
                _newName = value;
                OnPropertyChanged(EncodeHelper.Base64DecryptFromString("TmV3TmFtZQ=="));
            }
        }

        public string FilePath { get; set; }
        public string FolderPath { get; set; }
        public string Extension { get; set; }
        /// <summary>
        /// The file record this entry was built from.
        /// </summary>
        public RvtInfoExtension RvtInfoExtension { get; set; }
        public RenameInfoExtension(RvtInfoExtension rvtInfoExtension, string name, string filePath)
        {
            RvtInfoExtension = rvtInfoExtension;
            if (!string.IsNullOrEmpty(filePath))
            {
                FilePath = filePath;
                var f = new FileInfo(FilePath);
                // FolderPath stays null when the path has no parent directory.
                FolderPath = f.Directory?.FullName;
                Extension = f.Extension;
                // string.Replace swaps every occurrence of the extension text in the name for a
                // fixed string, not only the trailing extension.
                CurrentName = name.Replace(Extension, EncodeHelper.Base64DecryptFromString("RVJST1I="));
            }
        }
        /// <summary>
        /// Takes the path and the name from the linked file record instead of from separate
        /// arguments.
        /// </summary>
        public RenameInfoExtension(RvtInfoExtension rvtInfoExtension)
        {
            RvtInfoExtension = rvtInfoExtension;
            if (!string.IsNullOrEmpty(rvtInfoExtension.FilePath))
            {
                FilePath = rvtInfoExtension.FilePath;
                var f = new FileInfo(FilePath);
                FolderPath = f.Directory?.FullName;
                Extension = f.Extension;
                CurrentName = rvtInfoExtension.FileName.Replace(Extension, EncodeHelper.Base64DecryptFromString("RVJST1I="));
            }
        }
    }
}
