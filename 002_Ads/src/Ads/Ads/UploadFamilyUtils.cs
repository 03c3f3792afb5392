using System;
using System.IO;

namespace Ads
{
    /// <summary>The room of the family store (OnlineFamilyLib.FamilyStore) that the hub checks before an upload: the
    /// hub refuses while the space in use is the whole drive, or 0 (the store cannot be read).</summary>
    public static class UploadFamilyUtils
    {
        /// <summary>The size of the store's drive (bytes).</summary>
        public static double TotalDisk => Drive()?.TotalSize ?? 0;

        /// <summary>The space in use on the store's drive (bytes); 0 when it cannot be read.</summary>
        public static Task<double> GetTotalDiskSpace()
        {
            return Task.Run(() =>
            {
                var drive = Drive();
                return drive == null ? 0.0 : drive.TotalSize - drive.AvailableFreeSpace;
            });
        }

        private static DriveInfo Drive()
        {
            try
            {
                Directory.CreateDirectory(OnlineFamilyLib.FamilyStore);
                return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(OnlineFamilyLib.FamilyStore)));
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
