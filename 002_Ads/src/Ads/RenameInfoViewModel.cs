using System.Collections.ObjectModel;
using System.IO;

namespace Ads
{
    /// <summary>Renames the chosen Revit files (RenameInfoWindow): new name = prefix + name (find → replace) + suffix.</summary>
    public class RenameInfoViewModel : ViewModelBase
    {
        public RenameInfoViewModel(List<RvtInfoExtension> files)
        {
            AllFilesToRename = new ObservableCollection<RenameInfoExtension>(files.Select(f => new RenameInfoExtension(f)));
        }

        public string Prefix { get; set; }
        public string Suffix { get; set; }
        public string FindValue { get; set; }
        public string ReplaceValue { get; set; }

        public ObservableCollection<RenameInfoExtension> AllFilesToRename { get; }

        /// <summary>The rows renamed on disk, with their DocId kept.</summary>
        public List<RvtInfoExtension> AllFilesRenamed { get; } = new List<RvtInfoExtension>();

        /// <summary>The new names, shown while the user types.</summary>
        internal void UpdateNewNames()
        {
            foreach (var file in AllFilesToRename)
            {
                var name = string.IsNullOrEmpty(FindValue) ? file.CurrentName : file.CurrentName.Replace(FindValue, ReplaceValue);
                file.NewName = Prefix + name + Suffix;
            }
        }

        /// <summary>
        /// Renames on disk each file whose new name is set, changed, not given to another file of its folder and not
        /// taken by a file already there.
        /// </summary>
        internal void Save()
        {
            var compare = new RenameFilesCompare();
            foreach (var file in AllFilesToRename)
            {
                if (string.IsNullOrEmpty(file.NewName) || file.NewName == file.CurrentName
                    || AllFilesToRename.Count(f => compare.Equals(f, file)) > 1) continue;
                var newName = file.NewName + file.Extension;
                var newPath = Path.Combine(file.FolderPath, newName);
                if (File.Exists(newPath) || !file.FilePath.RenameFile(newName)) continue;
                AllFilesRenamed.Add(new RvtInfoExtension(file.RvtInfoExtension, newName, newPath));
                file.FilePath = newPath;
                file.CurrentName = file.NewName;
            }
        }
    }
}
