/*
 * Treats two rename entries as equal when both carry a non-empty NewName and share both NewName
 * and FolderPath, so that clashing target names in one folder can be detected.
 */
using System.Collections.Generic;

namespace TELRANOR
{
    public class RenameFilesCompare : IEqualityComparer<RenameInfoExtension>
    {
        public bool Equals(RenameInfoExtension x, RenameInfoExtension y)
        {
            if (y == null || x == null || string.IsNullOrEmpty(x.NewName) || string.IsNullOrEmpty(y.NewName)) return false;
            return x.NewName != null && x.NewName.Equals(y.NewName) && x.FolderPath.Equals(y.FolderPath);
        }

        public int GetHashCode(RenameInfoExtension obj)
        {
            // The constant hash puts every entry in one bucket, so Equals decides each comparison.
            return 0;
        }
    }
}
