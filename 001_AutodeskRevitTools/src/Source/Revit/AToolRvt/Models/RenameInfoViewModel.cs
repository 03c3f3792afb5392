using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace TELRANOR;

public class RenameInfoViewModel : ViewModelBase
{
    private string _suffix;
    private string _prefix;
    private string _findValue;
    private string _replaceValue;

    public string Suffix
    {
        get => _suffix;
        set { _suffix = value; OnPropertyChanged(nameof(Suffix)); }
    }

    public string Prefix
    {
        get => _prefix;
        set { _prefix = value; OnPropertyChanged(nameof(Prefix)); }
    }

    public string FindValue
    {
        get => _findValue;
        set { _findValue = value; OnPropertyChanged(nameof(FindValue)); }
    }

    public string ReplaceValue
    {
        get => _replaceValue;
        set { _replaceValue = value; OnPropertyChanged(nameof(ReplaceValue)); }
    }

    public ObservableCollection<RenameInfoExtension> AllFilesToRename { get; }

    /// <summary>The rows renamed on disk, with their DocId kept.</summary>
    public List<RvtInfoExtension> AllFilesRenamed { get; } = new List<RvtInfoExtension>();

    public RenameInfoViewModel(List<RvtInfoExtension> files)
    {
        AllFilesToRename = new ObservableCollection<RenameInfoExtension>(files.Select(f => new RenameInfoExtension(f)));
    }

    /// <summary>
    /// Renames on disk each file whose new name is set, changed, not shared with another file of the same folder
    /// and not taken by a file already there.
    /// </summary>
    public void Save()
    {
        var compare = new RenameFilesCompare();
        foreach (var file in AllFilesToRename.ToList())
        {
            if (string.IsNullOrEmpty(file.NewName) || file.NewName == file.CurrentName) continue;
            if (AllFilesToRename.Count(f => compare.Equals(f, file)) > 1) continue;
            var newFileName = file.NewName + file.Extension;
            var newPath = Path.Combine(file.FolderPath, newFileName);
            if (File.Exists(newPath) || !file.FilePath.Rename(newFileName)) continue;
            AllFilesRenamed.Add(new RvtInfoExtension(file.RvtInfoExtension, newFileName, newPath));
            file.FilePath = newPath;
            file.CurrentName = file.NewName;
        }
    }
}
