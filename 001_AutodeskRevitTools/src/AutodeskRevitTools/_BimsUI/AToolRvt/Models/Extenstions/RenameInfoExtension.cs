/*
 * Holds one file's rename state: the current name without its extension, an editable NewName, the
 * file's folder and extension, and the RvtInfoExtension it came from. CurrentName and NewName
 * raise change notifications so bound views update. NewName is not set by either constructor.
 */
using System.IO;

namespace TELRANOR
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
                OnPropertyChanged(nameof(CurrentName));
            }
        }
        public string NewName
        {
            get => _newName;
            set 
            { 
                _newName = value; 
                OnPropertyChanged(nameof(NewName));
            }
        }
        public string FilePath { get; set; }
        public string FolderPath { get; set; }
        public string Extension { get; set; }
        public RvtInfoExtension RvtInfoExtension { get; set; }

        public RenameInfoExtension(RvtInfoExtension rvtInfoExtension, string name, string filePath)
        {
            RvtInfoExtension = rvtInfoExtension;
            // With no path, only RvtInfoExtension is set and every other property stays null.
            if (string.IsNullOrEmpty(filePath)) return;
            FilePath = filePath;
            var fileInfo = new FileInfo(FilePath);
            FolderPath = fileInfo.Directory?.FullName;
            Extension = fileInfo.Extension;
            // Replace strips each occurrence of the extension text, e.g. "Model.rvt" with ".rvt"
            // gives "Model".
            CurrentName = name.Replace(Extension, "");

        }
        
        public RenameInfoExtension(RvtInfoExtension rvtInfoExtension)
        {
            RvtInfoExtension = rvtInfoExtension;
            // Follows the same steps as the other constructor, taking the name and path from the
            // given entry.
            if (string.IsNullOrEmpty(rvtInfoExtension.FilePath)) return;
            FilePath = rvtInfoExtension.FilePath;
            var fileInfo = new FileInfo(FilePath);
            FolderPath = fileInfo.Directory?.FullName;
            Extension = fileInfo.Extension;
            CurrentName = rvtInfoExtension.FileName.Replace(Extension, "");

        }
    }
}
