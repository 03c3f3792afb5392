/*
 * File helpers: a lock probe and a rename extension on a path string. Both report failure as a
 * boolean instead of throwing.
 */
using System;
using System.IO;

namespace TELRANOR
{
    public static class RvtInfoLib
    {
        internal static bool IsFileLocked(string filePath)
        {
            try
            {
                var fileInfo = new FileInfo(filePath);
                // Opening with FileShare.None fails while any other handle is open. Any exception,
                // including a missing file or denied access, is reported as locked.
                using (FileStream stream = fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    stream.Close();
                }
            }
            catch
            {
                return true;
            }

            return false;

        }

        internal static bool Rename(this string filePath,string newName)
        {
            try
            {
                // Attributes are reset to Normal before the move and are not restored if the move
                // fails.
                File.SetAttributes(filePath, FileAttributes.Normal);
                var fileInfo = new FileInfo(filePath);
                // newName is a bare file name placed in the same folder. An existing target makes
                // MoveTo throw, and the method then returns false.
                fileInfo.MoveTo(Path.Combine(fileInfo.Directory?.FullName, newName));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
