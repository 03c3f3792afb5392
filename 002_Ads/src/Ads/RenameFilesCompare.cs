/*
 * Treats two rename entries as equal only when both new names are non-empty and the new names and
 * folder paths match case-sensitively.
 */
using System.Collections.Generic;

namespace Ads
{
    public class RenameFilesCompare : IEqualityComparer<RenameInfoExtension>
    {
        public bool Equals(RenameInfoExtension x, RenameInfoExtension y)
        {
            if (y != null && x != null && (!string.IsNullOrEmpty(x.NewName) && !string.IsNullOrEmpty(y.NewName)) &&
                x.NewName.Equals(y.NewName) && x.FolderPath.Equals(y.FolderPath))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// A constant hash makes Equals decide every comparison.
        /// </summary>
        public int GetHashCode(RenameInfoExtension obj)
        {
            return 0;
        }
    }
}
